/*
 * Shows or hides a set of armor piece objects along with the component's enabled state, and
 * flashes them with a hit material for a fixed time.
 */
using UnityEngine;
using System.Collections;

public class Armor : MonoBehaviour
{
	/// <summary>
	/// Static, so every Armor instance shares the player found by the last Awake to run.
	/// </summary>
	static GameObject thePlayer;
	StatController statController;
	public Material armorMaterial;
	public GameObject[] armorPieces;
	public Material[] armorPiecesMaterials;
	public Material[] armorPiecesHitMaterials;
	public Material armorPiecesMaterial;
	public Material armorPiecesHitMaterial;
	public Texture armorPiecesTexture;

	void Awake()
	{
		thePlayer = GameObject.FindWithTag("Player");
		statController = thePlayer.GetComponent<StatController>();
	}
		
	void OnEnable()
	{
		foreach(GameObject armorPiece in armorPieces)
		{
			armorPiece.active = true;
		}

		armorPiecesMaterial.SetTexture(0, armorPiecesTexture);
		armorPiecesHitMaterial.SetTexture(0, armorPiecesTexture);
	}
	
	void OnDisable()
	{
		foreach(GameObject armorPiece in armorPieces)
		{
			if(armorPiece != null)
				armorPiece.active = false;
		}
	}

	IEnumerator HitFlash()
	{
		for(int i = 0; i < armorPieces.Length; i++)
		{
			armorPieces[i].renderer.material = armorPiecesHitMaterial;
		}
		// As a coroutine, pieces stay on the hit material for HIT_FLASH_DURATION seconds, then all
		// return to armorPiecesMaterial.
		yield return new WaitForSeconds(Constants.HIT_FLASH_DURATION);
		for(int i = 0; i < armorPieces.Length; i++)
		{
			armorPieces[i].renderer.material = armorPiecesMaterial;
		}
	}

}
