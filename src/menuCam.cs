/*
 * Runs the title menu: the camera eases toward the default or credits screen as the child
 * menuType's creditsView flag changes, the title blinks a cursor for two seconds and then types
 * TextToDisplay letter by letter, and three renderer groups appear 0.8, 1.4 and 2 s after typing
 * ends.
 */
using UnityEngine;

public class menuCam : MonoBehaviour {

	public float timeBetweenWrite=.1f;
	public string TextToDisplay="even the stars";
	public bool hasFinishedWritingText;
	private float indLetter;

	public TextMesh title;
	private float endTime;

	public Renderer[] textToDisplay1;
	public Renderer[] textToDisplay2;
	public Renderer[] textToDisplay3;

	private Transform mainScreen;
	private Transform creditsScreen;
	
	private Transform target;

	void Start () {
		foreach(Renderer text in textToDisplay1){
			text.enabled=false;
		}
		foreach(Renderer text in textToDisplay2){
			text.enabled=false;
		}
		foreach(Renderer text in textToDisplay3){
			text.enabled=false;
		}
	}

	/// <summary>
	/// Awake runs before Start and Update, so target is set before the first rotation step.
	/// </summary>
	void Awake(){
		mainScreen=GameObject.Find("defaultScreen").transform;
		creditsScreen=GameObject.Find("credits").transform;
		target=mainScreen;
	}

	void Update(){
		if(transform.GetComponentInChildren<menuType>().creditsView && target!=creditsScreen){
			target=creditsScreen;
		}else if(!transform.GetComponentInChildren<menuType>().creditsView && target==creditsScreen){
			target=mainScreen;
		}

		// Each frame closes 5% of the remaining rotation gap toward the target screen.
		transform.rotation=Quaternion.Lerp(transform.rotation,target.rotation,0.05f);

		if(!hasFinishedWritingText){
			if(Time.timeSinceLevelLoad < 2){
				if(Time.timeSinceLevelLoad%1 < 0.5f){
					title.text=string.Empty;
				}else{
					title.text="_";
				}
			}else{
				
				if(title.text=="_"){
					title.text=string.Empty;
				}
				if(Time.timeSinceLevelLoad > timeBetweenWrite*indLetter + 2)
				{
					if(title.text.Length < TextToDisplay.Length) {
						title.text+=TextToDisplay[title.text.Length];
						indLetter++;
					}else{
						// Zero means not yet recorded; the first frame with the full title stores
						// the time.
						if(endTime==0){
							endTime=Time.timeSinceLevelLoad;
						}else if(Time.timeSinceLevelLoad>endTime+0.8f && !textToDisplay1[0].enabled){
							foreach(Renderer text in textToDisplay1){
								text.enabled=true;
							}
		
						}else if(Time.timeSinceLevelLoad>endTime+1.4f && !textToDisplay2[0].enabled){
							foreach(Renderer text in textToDisplay2){
								text.enabled=true;
							}
		
						}else if(Time.timeSinceLevelLoad>endTime+2 && !textToDisplay3[0].enabled){
							foreach(Renderer text in textToDisplay3){
								text.enabled=true;
							}
							hasFinishedWritingText=true;
						}
					}
				}
			}
		}
	}
}
