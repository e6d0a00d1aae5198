using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the material catalogue with each material's price.
/// </summary>
public class matsList : MonoBehaviour
{
	public List<Mat> list = new List<Mat>();
	public static matsList instance;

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
