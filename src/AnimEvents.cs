/*
 * Plays particle emitters and audio sources chosen by GameObject name, pairing each emitter with a
 * sound named after it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimEvents : MonoBehaviour
{
    public ParticleSystem[] emitters;
    public AudioSource[]    audioSources;
    
    // ----------------------------------------------------------------
    void Awake()
    {
    
    }

    // ----------------------------------------------------------------
    public void PlayEmitter( string name )
    {
        // Every emitter with a matching name plays; for example, "sparks" also plays any source
        // named "sparks_audio".
        foreach (var pe in emitters) {
            if (pe.name==name) {
                pe.Play();
                PlaySound( name+"_audio" );
            }
        }
    }
    
    // ----------------------------------------------------------------

    public void PlaySound( string name )
    {
        foreach (var src in audioSources) {
            if (src.name==name)
                SoundsManager.Instance.PlaySource( src );
        }
    }
   
}
