/*
 * Swaps the main textures of two materials. The bridge and roof textures advance together by one
 * shared wrapped index. The disco look and the reset use that index without moving it, and
 * destruction returns both materials to entry 0.
 */
using UnityEngine;

public class IngameTextureChanger : MonoBehaviour {

	public Material material1;
	public Material material2;
	public Texture[] bridgeTextures;
	public Texture[] roofsTextures;
	public Texture discoTexture;
	private int index;

	private void Awake () {
		material1.mainTexture = bridgeTextures [ 0 ];
		material2.mainTexture = roofsTextures [ 0 ];
	}

	private void ChangeLevelColor (){
		index++;
		// With three bridge textures, index 2 wraps to 0; roofsTextures needs at least as many
		// entries.
		index = index % bridgeTextures.Length;
		material1.mainTexture = bridgeTextures[index];
		material2.mainTexture = roofsTextures[index];
	}

	private void ChangeLevelToDiscoColor (){
		material1.mainTexture = discoTexture;
		// The disco look always uses roof entry 2, so roofsTextures needs at least three entries.
		material2.mainTexture = roofsTextures[2];
	}

	private void ResetLevelColor (){
		material1.mainTexture = bridgeTextures[index];
		material2.mainTexture = roofsTextures[index];
	}
	
	private void OnDestroy (){
		material1.mainTexture = bridgeTextures [0];
		material2.mainTexture = roofsTextures [0];
	}

}
