/*
 * Keeps the top bar's money counter and level and experience display in step with PlayerData.
 * Money changes arrive through updateMoneyUI, and jumpMoneyText counts them up frame by frame.
 * Changes that arrive mid-count are queued in MoneyToAdd and played afterwards. Experience changes
 * go through updateLevelInfo, which redraws the level text and animates either levelExImage or the
 * ParticleMask and jingdutiao bar. The instance is found lazily by scene path and cleared on
 * destroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GUITopBarController : MonoBehaviour {

	private static GUITopBarController mIns = null;

	public static GUITopBarController Instance {

		get {
			if(mIns == null) {
				// Looked up under Canvas the first time it is requested. OnDestroy clears the
				// cached instance so a later scene looks it up again.
				var obj = GameObject.Find("Canvas/TopBar");
				mIns = obj.GetComponent<GUITopBarController>();
			}
			return mIns;
		}
	}

	public Text moneyDisplayBoard;
	private long CurMoney;
	private long MoneyToAdd;

	private bool AnimationDone = true;

	public Image ParticleMask;		//替代复杂能量条的粒子效果
	public Text LevelText;

	//经验原来的粒子效果
	public ParticleSystem exParticle;
	public Image ExperienceChangeImage;
	public RectTransform jingdutiao;
	private float jindu = 0;

	public Image levelExImage;

    public GameObject jackpotObject;
    private bool _haveJackpot;

	void Start () {

		CurMoney = PlayerData.Instance.Money;
        string str = SlotSceneInfo.getSceneValueForKey("haveJackpot");
        haveJackpot = (int.Parse(str) == 1)?true : false;
		MoneyToAdd = 0;
		SetupMoneyAndLevelView();
		PlayerData.Instance.updatePlayerExperience += updateLevelInfo;
		PlayerData.Instance.updateMoneyUI += syncMoney;
    }

    void OnDestroy()
    {
		PlayerData.Instance.updatePlayerExperience -= updateLevelInfo;
		PlayerData.Instance.updateMoneyUI -= syncMoney;	
		if(mIns != null)
			mIns = null;
    }

    public bool haveJackpot 
    {
        get
        {
            return _haveJackpot;
        }
        set
        {
            _haveJackpot = value;
            if (jackpotObject != null)
            {
                jackpotObject.SetActive(value);
            }
        }
    }
	
	public void displayView(string viewPath)
	{
		Time.timeScale = 0;

		if (GUIView.ContainView (viewPath)) {
			GUIView.DisplayExistedView(GUIView.subviews[viewPath], Vector3.one, 0.2f, true, true);
		}
		else {
			var subview = GUIView.Display("Canvas", viewPath, 0.2f, false, Ease.Unset, true);
			GUIView.AddSubview(viewPath, subview.GetComponent<RectTransform>());
		}
	}

	private void SetupMoneyAndLevelView()
	{
		moneyDisplayBoard.text = CurMoney.ToString("N0");
		if (levelExImage != null) {
			// If the ratio has dropped below the stored one, the fill restarts from empty before
			// tweening up. The fill is capped at 1.
			if(jindu > PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX) {
				levelExImage.fillAmount = 0;
				jindu = PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX;
				levelExImage.DOFillAmount(Mathf.Min(jindu, 1), 0.5f);
			}
			else {
				jindu = PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX;
				levelExImage.DOFillAmount(Mathf.Min(jindu, 1), 0.5f);
			}
		}

		if(ParticleMask != null) {
			ParticleMask.fillAmount = PlayerData.Instance.Experience/PlayerData.Instance.LevelupEX;
			// The bar offset runs from -175 when empty to 0 when full; e.g. a fill of 0.4 gives
			// -105.
			jingdutiao.anchoredPosition = new Vector2((ParticleMask.fillAmount - 1) * 175, 0);
			LevelText.text = PlayerData.Instance.Level.ToString();
		}
		else
			LevelText.text = "LEVEL " + PlayerData.Instance.Level.ToString();
	}

	private void syncMoney(long money)
	{
		if (AnimationDone) {
			AnimationDone = false;

			long delta = money - CurMoney;

			// The change is spread over 24 frames. For example, 1000 gives 41 per frame plus 16 at
			// the end, since 41 × 24 + 16 = 1000. Truncating division also handles negative
			// changes: -50 gives -2 per frame and -2 at the end.
			long per = delta/24;
			long left = delta%24;

			long start = CurMoney;
			CurMoney = money;

			StartCoroutine(jumpMoneyText(start, per, left));
			return;
		}

		// A count is already running, so the extra change is queued while CurMoney takes the new
		// target at once.
		MoneyToAdd += (money - CurMoney);
		CurMoney = money;
	}

	private IEnumerator jumpMoneyText(long start, long delta, long left)
	{
		long from = start;
		for (int count = 0; count < 24; count ++) {
			// A change smaller than 24 has no per-frame step, so it is shown in one jump through
			// the remainder.
			if (delta == 0)
				break;
			from += delta;
			yield return null;
			moneyDisplayBoard.text = string.Format("{0:N0}", from);
		}

		if (left != 0) {
			yield return null;
			from += left;
			moneyDisplayBoard.text = string.Format("{0:N0}", from);
		}

		yield return null;
		// Queued changes are counted up from where this run stopped. AnimationDone stays false
		// until nothing is left in the queue.
		if (MoneyToAdd != 0) {
			long miniDelta = MoneyToAdd/24;
			long miniLeft = MoneyToAdd%24;
			MoneyToAdd = 0;
			StartCoroutine(jumpMoneyText(from, miniDelta, miniLeft));
		}
		else {
			AnimationDone = true;
		}
	}
	
	private void updateLevelInfo()
	{
		if(ParticleMask != null) {
			LevelText.text = PlayerData.Instance.Level.ToString();
		}
		else
			LevelText.text = "LEVEL " + PlayerData.Instance.Level.ToString();

		if (levelExImage != null) {
			if(jindu > PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX) {
				levelExImage.fillAmount = 0;
				jindu = PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX;
				levelExImage.DOFillAmount(Mathf.Min(jindu, 1), 0.5f);
			}
			else {
				jindu = PlayerData.Instance.Experience / PlayerData.Instance.LevelupEX;
				levelExImage.DOFillAmount(Mathf.Min(jindu, 1), 0.5f);
			}
		}

		if (ParticleMask != null && Mathf.Abs(jindu - PlayerData.Instance.Experience/PlayerData.Instance.LevelupEX) >= 0.001f) {
			float scaleX = PlayerData.Instance.Experience/PlayerData.Instance.LevelupEX;
			// The mask fill runs 0.01 ahead of the ratio and is capped at 1; e.g. 0.995 becomes 1.
			float particlePos = scaleX +0.01f;
			if(particlePos >= 1)
				particlePos = 1f;
			ParticleMask.fillAmount = particlePos;
			exParticle.Play();
			moveJindutiao(scaleX);
		}
	}
	
	private void moveJindutiao(float scaleX)
	{
		ExperienceChangeImage.DOFade(1, 0.1f);
		// A higher ratio slides the bar straight to its position over 1 s. A lower ratio runs the
		// bar to full, snaps it back to -175, then slides it to the new position. That sequence is
		// set to ignore timeScale.
		if (jindu < scaleX) {
			jingdutiao.DOLocalMoveX(-175 + 175 * scaleX, 1).OnComplete(() =>{
				ExperienceChangeImage.DOFade(0, 0.1f);
			});
		}
		else {
			var seq = DG.Tweening.DOTween.Sequence();
			seq.SetUpdate(true);


			seq.Append(jingdutiao.DOLocalMoveX(0, 0.05f).OnComplete(()=>{
				jingdutiao.anchoredPosition = new Vector2(-175, jingdutiao.anchoredPosition.y);
				jingdutiao.DOLocalMoveX(-175 + 175 * scaleX, 0.35f);
			}));

			ExperienceChangeImage.DOFade(0, 0.1f).SetDelay(0.2f);
		}
		jindu = scaleX;
	}
}
