using UnityEngine;

/// <summary>
/// Singleton; mana rises each frame once StartMana is called, up to maxMana.
/// </summary>
public class SpellManager : MonoBehaviour {

	private static SpellManager sM;
	public static SpellManager SM{
		get{return sM;}
		set{}
	}

	public float mana;
	public float maxMana = 100f;
	public float manaRate = 5f;
	private bool manaRunning;

	private void Awake(){
		if(sM != null){
			Destroy(gameObject);
			return;
		}
		sM = this;
	}

	public void StartMana(){
		manaRunning = true;
	}

	void Update () {
		if(manaRunning && mana < maxMana){
			mana += manaRate * Time.deltaTime;
			if(mana > maxMana)
				mana = maxMana;
		}
	}
}
