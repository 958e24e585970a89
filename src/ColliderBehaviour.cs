/*
 * Handles coins hitting a collider whose name contains LostCoinCollider. While hole gameplay is
 * active, a coin flagged for the minigame earns an extra try. Every coin is then sorted by its x/z
 * position into collected or lost and destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
///////////////////////////////////////////////////////////////////////////////
public class ColliderBehaviour : MonoBehaviour
{
    protected List<ArrayList> actionsToDo;

    protected GameObject gameplay;
    protected GameObject mainlevel;
    
    protected bool  onDozerSoundPlayed;

    protected Polygon cestelloPolygon;
    protected Polygon minigamePolygon;
    
    void Awake()
    {
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
        mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
        // The four vertices form a trapezoid in x/z, about 4.63 wide at z 5.07 and 9.28 wide at z
        // 9.76; at z 7 its half-width is about 3.27.
        cestelloPolygon = new Polygon();
        cestelloPolygon.AddVertex(new Vector2(-2.316015f,5.073492f));
        cestelloPolygon.AddVertex(new Vector2(2.316015f,5.073492f));
        cestelloPolygon.AddVertex(new Vector2(4.641091f,9.756394f));
        cestelloPolygon.AddVertex(new Vector2(-4.641091f,9.756394f));
    
        // This is a rectangle 5.4 wide in x, spanning z from -0.8 to -6.
        minigamePolygon = new Polygon();
        minigamePolygon.AddVertex(new Vector2(-2.7f, -0.8f));
        minigamePolygon.AddVertex(new Vector2(2.7f, -0.8f));
        minigamePolygon.AddVertex(new Vector2(2.7f, -6.0f));
        minigamePolygon.AddVertex(new Vector2(-2.7f, -6f));
    }
    
    ////////////////////////////////////////////////////////////////////////////
    void Start()
    {
        actionsToDo = new List<ArrayList>();
    }
    
    ////////////////////////////////////////////////////////////////////////////
    // Lanciato per ogni evento di collisione verificatosi
    void OnCollisionEnter( Collision theCollision )
    {
        if (name.Contains("LostCoinCollider")) {
            // Questo è un possibile punto di ingresso di una moneta dentro il
            // buchetto. A differenza degli altri possibili punti di ingresso, per 
            // questo caso, il flag va controllato nell'istante della collisione,
            // per cui il flag resta controllabile fin che non vi è una collisione.
            ItemBehaviour theItem = theCollision.gameObject.GetComponent<ItemBehaviour>();
            // Every object hitting this collider is expected to carry ItemBehaviour.
            DALTETEC.Core.Asserts.Assert( theItem!=null );
        
            bool theFlag=false;
        
            if (HoleGameplay.holeGameplayActiveRetareded) {
                theFlag=theItem.minigameFlag;
                if (theFlag) {
                    SlotDozerSoundManager.Instance.PlayGenericSound("coinHole");
                    // A hole coin gains one extra try and is reported to the level before being
                    // destroyed.
                    gameplay.SendMessage("AddAdditionalTry", 1);
                    mainlevel.SendMessage("CoinInHole",theCollision.gameObject);
                    gameplay.SendMessage("DestroyCoin",theCollision.gameObject);
                }
            }
            
            // The flag is cleared whether or not the hole branch ran, so a later collision counts
            // as a hole entry only if the flag is set again.
            theItem.minigameFlag=false;

            // Height is dropped from the test; using the half-width above, a coin at x 3, z 7 is
            // collected, while one at x 4 is lost.
            theFlag=cestelloPolygon.IsPointInPolygon(new Vector2(theCollision.gameObject.transform.position.x,theCollision.gameObject.transform.position.z));
            
            if (theFlag) {
                // SendMessage carries a single object, so the position is wrapped in an ArrayList
                // at index 0.
                ArrayList parameters = new ArrayList();
                parameters.Add(theCollision.gameObject.transform.position);

                gameplay.SendMessage( "ShowWalletFx", parameters );
                theCollision.gameObject.SendMessage("OnCollected");
            } else {
                theCollision.gameObject.SendMessage("OnLost");
                gameplay.SendMessage("OnCoinLost");
            }
            gameplay.SendMessage("DestroyCoin",theCollision.gameObject);
        }
    }
}
