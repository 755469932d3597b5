/*
 * Pulses the halo material's _Brightness between minValue and maxValue while no spin runs, and
 * assigns halo sprites from the scene's lineHalo sheet. Start subscribes to the will-spin and
 * finish-spin events, which freeze the pulse at maxValue and then resume it; OnDestroy removes
 * both handlers.
 */
using UnityEngine;

public class SlotFrameHalo : MonoBehaviour {

	public UnityEngine.UI.Image[] topImgs;
	public UnityEngine.UI.Image[] bottomImgs;
	public UnityEngine.UI.Image[] middleImages;
	public UnityEngine.UI.Image[] haloAtTopAndBottom;

	public Material haloMaterial;
	public float currentBrightness;
	public float maxValue = 1.5f;
	public float minValue = 0.9f;
	public float startValue ;
	private float deltaTime = 2f;
	public float t ;
	public int process;

	public bool isSpinning = false;
	public bool brightnessIncrese = true;
	public float waitFor  = 2f;

	// Use this for initialization
	void Start () {
		// The first ramp starts from the material's current brightness, not from minValue.
		currentBrightness = haloMaterial.GetFloat ("_Brightness");
		startValue = currentBrightness;
		// t is the lerp fraction per frame, Time.deltaTime / 2, fixed at the first frame. At 60
		// fps it is about 0.0083, so each ramp takes about 120 frames even if the frame rate later
		// changes.
		t = 1f / (deltaTime / Time.deltaTime);
		process = 0;
		setImages ();
		GameEventHandler.Instance.onGameWillSpin += slotSpinning;
		GameEventHandler.Instance.onGameFinishSpin += spinStop;
	}
	void OnDestroy(){
		GameEventHandler.Instance.onGameWillSpin -= slotSpinning;
		GameEventHandler.Instance.onGameFinishSpin -= spinStop;
	}
	// Update is called once per frame
	void Update () {
		if(isSpinning == false)
		{
			process++;
			if(brightnessIncrese)
			{

				// Lerp clamps its fraction at 1, so once t * process reaches 1 the value equals
				// maxValue exactly and the direction flips, starting from that value.
				currentBrightness = Mathf.Lerp(startValue, maxValue, t * process);	
				if (Mathf.Approximately(currentBrightness,maxValue))
				{
					startValue = currentBrightness;
					brightnessIncrese = false;
					process=0;
				}
			}else
			{
				currentBrightness = Mathf.Lerp(startValue, minValue, t * process);	
				
				if ( Mathf.Approximately(currentBrightness,minValue))
				{
					startValue = currentBrightness;
					brightnessIncrese = true;
					process=0;
				}
			}
			haloMaterial.SetFloat ("_Brightness", currentBrightness);
		}
		
	}


	public void setImages(){
		Sprite[] lineHaloImgs = ResourcesEx.LoadAll<Sprite>(SlotSceneInfo.getSceneValueForKey("lineHalo"));
		foreach (UnityEngine.UI.Image img in middleImages) {
			// The sheet needs at least six sprites: 3 for middle, 5 for top, 4 for bottom, and 0
			// to 2 (cycling) for the top-and-bottom halos.
			img.sprite = lineHaloImgs[3];
		}

		foreach (UnityEngine.UI.Image img in topImgs) {
			img.sprite = lineHaloImgs[5];
		}

		foreach (UnityEngine.UI.Image img in bottomImgs) {
			img.sprite = lineHaloImgs[4];
		}

		for (int i = 0; i < haloAtTopAndBottom.Length; ++i) {
			haloAtTopAndBottom[i].sprite = lineHaloImgs[i%3];
		}
	}

	public void HideMiddleImages(){
		foreach (UnityEngine.UI.Image img in middleImages) {
			img.enabled = false;
		}
	}
	public void SetDownLightY(float yPos){
		foreach (UnityEngine.UI.Image img in bottomImgs) {
			RectTransform rt = img.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, yPos);
		}
	}
	public void SetUpLightY(float yPos){
		foreach (UnityEngine.UI.Image img in topImgs) {
			RectTransform rt = img.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, yPos);
		}
	}
	void slotSpinning(){

		isSpinning = true;
		haloMaterial.SetFloat ("_Brightness", maxValue);
		// CancelInvoke drops any spinStop still pending from sleepForTime, so the halo stays
		// frozen until onGameFinishSpin.
		CancelInvoke ();
	}

	void spinStop(){
		// process and direction are kept, so the next frame returns to the ramp value held when
		// frozen, not to maxValue.
		isSpinning = false;
	}

	void sleepForTime(float sleepDuration){
		isSpinning = true;
		// Pauses the pulse and schedules spinStop by name after sleepDuration seconds; a spin that
		// starts in between cancels it.
		Invoke ("spinStop",sleepDuration);
	}

}
