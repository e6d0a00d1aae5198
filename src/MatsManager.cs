using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the banked materials (totalMats, saved with the loadout) and the
/// materials picked up in the current run (currentMats).
/// </summary>
public class MatsManager : MonoBehaviour
{
	public List<MatCollected> totalMats = new List<MatCollected>();
	public List<MatCollected> currentMats = new List<MatCollected>();
	public static MatsManager instance;

	/// <summary>
	/// Adds each current amount to the total of the same code, adding a total for a new code.
	/// The current materials are left as they are.
	/// </summary>
	public void addCurrentToTotal()
	{
		foreach(MatCollected current in currentMats){
			MatCollected total = totalMats.Find(mat => mat.code == current.code);
			if(total == null){
				total = new MatCollected();
				total.code = current.code;
				totalMats.Add(total);
			}
			total.amount += current.amount;
		}
	}

	public void clearCurrentMats()
	{
		currentMats.Clear();
	}

	/// <summary>
	/// Worth of the current materials at full price: amount times the cost in matsList.
	/// </summary>
	public int getCurrentMatsValue()
	{
		int value = 0;
		foreach(MatCollected current in currentMats){
			value += current.amount * matsList.instance.list.Find(mat => mat.code == current.code).cost;
		}
		return value;
	}

	void Awake ()
	{
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}
}
