/*
 * Spawns a title character prefab from Resources every 4 seconds, the first after 2 seconds.
 * Spawns alternate between the first four names in walkers, taken in turn, and the last name.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	private float walkerTimeElapsed;

	private int walkerCount;

	private bool isVugster;

	private string[] walkers = new string[]{"ExaidWalker", "BraveWalker", "SnipeWalker", "PoppWalker", "BugsterWalker"};

	// Use this for initialization
	void Start ()
	{
		walkerTimeElapsed=2.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		walkerTimeElapsed+=Time.deltaTime;

		if(walkerTimeElapsed>4.0f){
			walkerTimeElapsed=0.0f;
			string walkerName = "Prefab/Title/";
			if(!isVugster){
				walkerName+=walkers[walkerCount];
				walkerCount++;

				// Wrapping at Length - 1 keeps the last entry out of the cycle; it is spawned only
				// on the alternate turns.
				if(walkerCount==walkers.Length-1){
					walkerCount=0;

				}
				
				isVugster=true;
			}else{
				walkerName+=walkers[walkers.Length-1];
				isVugster=false;
			}

			Instantiate(Resources.Load(walkerName));
		}
	}

	public void ClickStartBtn(){
		SingletonMonoBehaviour<AppManager>.Instance.OpenGame();
	}
}
