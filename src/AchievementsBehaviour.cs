/*
 * Tracks fourteen achievements, one per AchievementType, each with a target, a float progress
 * counter and a done flag. The flag and counter are stored in EncryptedPlayerPrefs under id+"_d"
 * and id+"_c". Awake registers the component with the object tagged SaveComponentTag and then
 * builds the list through Init. AchievementEvent advances an entry, and reaching the target marks
 * it done and reports it to SlotSocial. Save and Load move every entry to and from storage, and
 * Reset rebuilds the list and stores the zeroed state.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AchievementsBehaviour : MonoBehaviour, SaveInterface
{
    /// <summary>
    /// Values run from 0 to 13 in declaration order, so COUNT equals 14, the number of real types.
    /// </summary>
    public enum AchievementType {
        MINIGAME_COINS_EASY=0,
        MINIGAME_COINS_MEDIUM,
        MINIGAME_COINS_HARD,
        DISCO_MOMENTS,
        SLOT_M_COMBINATION,
        FIRST_MONUMENT,
        ALL_MONUMENT,
        ABILITIES_EASY,
        ABILITIES_MEDIUM,
        ABILITIES_HARD,
        LEVEL_REACHED_EASY,
        LEVEL_REACHED_MEDIUM,
        LEVEL_REACHED_HARD,
        COINS_FALLED,
        COUNT
    }; 
    
    // ----------------------------------------------------------------
    
    public class Achievement {
        /// <summary>
        /// The id is also the prefix of this entry's two storage keys.
        /// </summary>
        public string       id;
        public AchievementType type;
        /// <summary>
        /// This is the value the counter must reach; with the default of 0, the first Update
        /// completes the achievement.
        /// </summary>
        public int          levelToReach;
        
        protected bool      done;
        protected float     counter;
        
        // ------------------------------------------------------------
        
        public Achievement( int _num, string _id, AchievementType _type, int _levelToReach=0 )
        {
            id=_id;
            type=_type;
            levelToReach=_levelToReach;
            done=false;
            counter=0.0f;
        }
        
        // ------------------------------------------------------------
        #region Accessors
        public bool Done
        {
            get { return done;     }
            // Setting Done writes the flag to storage at once, whereas Update and the Counter
            // setter change only memory until save runs.
            set { 
                done=value; 
                EncryptedPlayerPrefs.SetInt( id+"_d", done ? 1 : 0 );
            }
        }
        
        public float Counter
        {
            get { return counter;     }
            set { counter=value;     }
        }
        #endregion
        
        // ------------------------------------------------------------
        public void Update( int increaseQuantity=1 )
        {
            // The quantity is added only while the entry is not done; for example, disco_moments
            // has a target of 50, so the fiftieth call with the default 1 reaches 50.0, completes
            // it and reports DISCO_MOMENTS, and later calls are ignored.
            if (!done) {
                counter+=increaseQuantity;
                
                if (counter >=levelToReach) {
                    done=true;
                    
                    // With no SlotSocial instance the report is skipped, but the entry still
                    // counts as done locally.
                    if (SlotSocial.Instance!=null)
                        SlotSocial.Instance.ReportAchievement( type );
                }
            }
        }
        
        // ------------------------------------------------------------
        public void load()
        {
           
            // Missing keys give a state of not done with a counter of 0.
            done = EncryptedPlayerPrefs.GetInt(id + "_d", 0)==1;
            counter = EncryptedPlayerPrefs.GetFloat(id + "_c", 0.0f);
        }
        
        // ------------------------------------------------------------
        
        public void save()
        {
            EncryptedPlayerPrefs.SetInt(id+"_d", done ? 1 : 0 );
            EncryptedPlayerPrefs.SetFloat(id+"_c", counter);
        }
        
    }
    
    // ----------------------------------------------------------------
    
    protected    GameObject                         saveComponent;
    protected    List<Achievement>                  achievements;

    // ----------------------------------------------------------------
    void Awake()
    {
        // FindGameObjectWithTag returns null when no object has the tag, so a scene without
        // SaveComponentTag fails here; ExecuteInEditMode makes this run in the editor as well.
        saveComponent = GameObject.FindGameObjectWithTag("SaveComponentTag");
        saveComponent.SendMessage("Register", this);
        
        Init();
    }

    // ----------------------------------------------------------------
    public void Init( bool fullReset=false )
    {
        // Each call replaces the list with fresh entries at zero progress, which drops any
        // progress held in memory.
        achievements=new List<Achievement>();
        
        achievements.Add( new Achievement( 1, "4_minigame_coins", AchievementType.MINIGAME_COINS_EASY, 4) );
        achievements.Add( new Achievement( 2, "6_minigame_coins", AchievementType.MINIGAME_COINS_MEDIUM, 6) );
        achievements.Add( new Achievement( 3, "8_minigame_coins", AchievementType.MINIGAME_COINS_HARD, 8) );
        achievements.Add( new Achievement( 4, "disco_moments",     AchievementType.DISCO_MOMENTS, 50) );
        achievements.Add( new Achievement( 5, "M_combinations",    AchievementType.SLOT_M_COMBINATION, 5 ) );
        achievements.Add( new Achievement( 6, "first_monument",    AchievementType.FIRST_MONUMENT, 1 ) );
        achievements.Add( new Achievement( 7, "all_monument",      AchievementType.ALL_MONUMENT, BuildingsBehaviour.HOW_MANY_MONUMENT ) );
        achievements.Add( new Achievement( 8, "ability_level_easy", AchievementType.ABILITIES_EASY, 1 ) );
        achievements.Add( new Achievement( 9, "ability_level_medium", AchievementType.ABILITIES_MEDIUM, 5 ) );
        achievements.Add( new Achievement( 10, "ability_level_hard",  AchievementType.ABILITIES_HARD, 10 ) );
        achievements.Add( new Achievement( 11, "player_level_easy",   AchievementType.LEVEL_REACHED_EASY, 10 ) );
        achievements.Add( new Achievement( 12, "player_level_medium", AchievementType.LEVEL_REACHED_MEDIUM, 50 ) );
        achievements.Add( new Achievement( 13, "player_level_hard",   AchievementType.LEVEL_REACHED_HARD, 100 ) );
        achievements.Add( new Achievement( 14, "coins_dropped", AchievementType.COINS_FALLED, 10000 ) );
        
        // Only with fullReset are the fresh zeroed entries written out, overwriting both stored
        // keys of every entry; otherwise storage is left untouched.
        if (fullReset) {
            foreach (Achievement a in achievements)
                a.save();
        }
    }

    // ----------------------------------------------------------------
    
   
    public void Save()
    {
        foreach (Achievement a in achievements)
            a.save();
    }

    // ----------------------------------------------------------------
    
    public void Load( long deltaSeconds )
    {
        // Each entry replaces its in-memory flag and counter with the stored values, so progress
        // made since the last Save is lost.
        foreach (Achievement a in achievements)
            a.load();
    }

    // ----------------------------------------------------------------
    
    public void Reset()
    {
        Init( true );
    }
    
    // ----------------------------------------------------------------
    
    public void RefreshFromPause( long deltaSeconds )
    {
    }
    
    // ----------------------------------------------------------------
    public void ResetAchievement( AchievementType _type )
    {
        // Only the counter of the first entry with this type is cleared, and the done flag is left
        // as it is, so a completed achievement stays completed.
        foreach (Achievement a in achievements) {
            if (a.type==_type) {
                a.Counter=0;
                return;
            }
        }
    }
   
    // ----------------------------------------------------------------
    public void AchievementEvent( AchievementType _type )
    {
        // Init adds each type once, so this advances that single entry by 1; a type with no entry,
        // such as COUNT, does nothing.
        foreach (Achievement a in achievements) {
            if (a.type==_type) {
                a.Update();
                return;
            }
        }
    }
   
}
