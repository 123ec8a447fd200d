/*
 * Runs the in-level HUD for a touch shooter. Finger drags turn the player character, buttons are
 * passed on to that character, and the panel shows health, fortification, ammo, mission progress
 * and two skill slots with cooldowns. Awake starts a fade-in and, three seconds later, attaches
 * press and release handlers to the buttons. Start caches child widgets, reads the equipped skills
 * from the save data and subscribes to EventCenter events, which OnDestroy removes again. When the
 * fortification bar reaches zero, the panel sets HaveFail, pauses through Time.timeScale and shows
 * a purchase panel or a revive page; CallBackRevive ends that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;


public class UICharacterPanel : UIBase
{

	/// <summary>
	/// Children of TeachPool in hierarchy order, shown one by one by waitToShowTips using tipsNum
	/// as the index.
	/// </summary>
	private List<Transform> teachList = new List<Transform>();

	/// <summary>
	/// Per-slot widgets: index 0 and 1 match btn_Skill and the first two SkillPool entries, filled
	/// in Start by child-name lookup.
	/// </summary>
	private Image[] image_Cd = new Image[2];
	private Image[] image_Skill = new Image[2];
	private Image[] image_CDOk = new Image[2];
	private Text[] text_SkillCd = new Text[2];
	/// <summary>
	/// Skill duration displays used by Skill: index 0 for BulletInfinite, 1 for DoubleMoney, 2 for
	/// DoubleFire.
	/// </summary>
	public Image[] Image_SkillShow = new Image[3];
	public Text[] text_SkillShow = new Text[3];
	public ParticleSystem[] particleSystems = new ParticleSystem[3];
	/// <summary>
	/// Cooldown length per slot, computed when waitSkillCD starts.
	/// </summary>
	private float[] SkillCdtime = new float[2];
	/// <summary>
	/// Cleared while a slot's cooldown runs; both slots start usable.
	/// </summary>
	private Boolean[] canUse = new Boolean[] { true, true };
	/// <summary>
	/// Reused buffer for the two touches read in a two-finger frame.
	/// </summary>
	Touch[] touches = new Touch[2];
	/// <summary>
	/// Drag sensitivity used by SetRotation; SetLimit overwrites this default from the save data.
	/// </summary>
	private float limit = 10;
	/// <summary>
	/// Starting colour of the heal flash, white at 87/255 alpha.
	/// </summary>
	Color addHpFade = new Color(1, 1, 1, 87f / 255);
	/// <summary>
	/// Fully transparent white, set before widgets fade in from nothing.
	/// </summary>
	Color mZero = new Color(1, 1, 1, 0);
	Color zero = new Color(1, 1, 1, 0);

	public Button btn_Fire, btn_Reload, btn_Zoom, btn_Exchange;
	public Button[] btn_Skill;

	public Button btn_WatchAds, btn_Cancel, btn_Yes, btn_No, btn_Revive;

	public Button btn_Pause;
	public Text text_Total, text_NowBullet;
	public Camera UICamera;
	public GameObject UICanvas;
	public GameObject buttonPanel;

	public GameObject TaskTips, RedPoint;

	public GameObject RevivePage;

	public GameObject SureBuyPage;

	public GameObject TeachPool;

	private Text CoinsText;

	private RectTransform rect;
	public Image Image_Start, Image_Last, Image_AddHp, Image_Avatar, Image_WakeUp, Image_HpSkill;
	public Text Text_HpTime;
    public Image SkilIcon;
    public Image SuperHelpImage;

    public ParticleSystem AddHp_Particle;

	public Slider HpSlider, DefenceSlider, MissionSlider;

	public Slider HpSliderSlow, DefenceSliderSlow, MissionSliderSlow;

	public Text text_NowMission, text_Percentage, text_NowTask;

	public Text text_Tips;

	public Text text_doubleMoney;

	private Image image_Cash;

	private Vector3 StartPos, LastPos, taskTipsPos;

	public GameObject GetBugWeapon, Therow, DiePanel;

	public Slider zomiesSlider;

	public CanvasGroup zombiesSliderGroup;

	private CharacterControllerr character;

	private SaveManangr save;

	public Sprite[] Skillsprites;

	private SkillData MySkill;

	/// <summary>
	/// TotalZombieCount comes from the wave reader; DeadZombieCount is the last kill count the
	/// progress coroutine saw.
	/// </summary>
	private int TotalZombieCount, DeadZombieCount;

	/// <summary>
	/// Read only by SetWhichIsOnUI, where it decides whether isOnUI or isOnUI2 gets set.
	/// </summary>
	private int fingerNum;

	private int wave;

	private GameObject go;

	private int whichFinger;

	/// <summary>
	/// Degrees that SetRotation adds to the character's pitch and yaw on each call.
	/// </summary>
	private float Xrotate, Yrotate;

	private Vector3 vector;

	/// <summary>
	/// Drag deltas in canvas units, clamped to plus or minus 60 before they are scaled.
	/// </summary>
	private float reduceY, reduceX;

	private bool Dorotation;

	/// <summary>
	/// True when the last SetRotation call produced a non-zero pitch or yaw.
	/// </summary>
	private bool isNotOnePos;

	/// <summary>
	/// Heal-flash fade, kept so AddHp can kill it when a new heal arrives before it ends.
	/// </summary>
	private Tween colorTween;

	/// <summary>
	/// Zero means the next drag frame re-anchors the start marker; Update resets it whenever a
	/// finger lifts.
	/// </summary>
	private int downTime;

	private bool isOnUI, isOnUI2;

	/// <summary>
	/// Set when the fortification falls to zero; blocks Update input and Skill until CallBackRevive
	/// clears it.
	/// </summary>
	private bool HaveFail;

	/// <summary>
	/// Index of the tutorial tip being shown.
	/// </summary>
	private int tipsNum;

	private void Awake()
	{
		// The overlay is a raycast target while visible, so UI under it receives no presses during
		// the 1.5-second fade.
		Image_WakeUp.gameObject.SetActive(true);

		Image_WakeUp.raycastTarget = true;

		Image_WakeUp.DOFade(0, 1.5f).SetEase(Ease.InQuad).OnComplete(() =>
		  {
			  Image_WakeUp.gameObject.SetActive(false);
		  });

		// Gathers the tutorial items before Start, since waitToShowTips indexes this list.
		for (int i = 0; i < TeachPool.transform.childCount; i++)
		{
			teachList.Add(TeachPool.transform.GetChild(i));
		}

		// The button handlers are attached only after a delay, not here.
		StartCoroutine(waitToAddListener());
	}

	IEnumerator waitToAddListener()
	{
		// For the first three seconds the buttons have no UIEventListener handlers, so presses do
		// nothing through them.
		yield return new WaitForSeconds(3f);

		UIEventListener listener1 = btn_Fire.gameObject.AddComponent<UIEventListener>();

		UIEventListener listener2 = btn_Reload.gameObject.AddComponent<UIEventListener>();

		UIEventListener listener3 = btn_Zoom.gameObject.AddComponent<UIEventListener>();

		UIEventListener listener4 = btn_Exchange.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerPause = btn_Pause.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerSkill = btn_Skill[0].gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerSkill2 = btn_Skill[1].gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerWatchAds = btn_WatchAds.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerCancel = btn_Cancel.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerRevive = btn_Revive.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerbuyYes = btn_Yes.gameObject.AddComponent<UIEventListener>();

		UIEventListener listenerbuyNo = btn_No.gameObject.AddComponent<UIEventListener>();

		// Firing restarts Shot by name. StopCoroutine with a string only stops coroutines started
		// with a string, and stopping first keeps just one Shot running.
		listener1.OnMouseDown += (s) =>
		{
			SetWhichIsOnUI(true);

			StopCoroutine("Shot");
			StartCoroutine("Shot");
		};

		// Release ends Shot, including its endless automatic-fire loop, and then calls UpHand on
		// the character.
		listener1.OnMouseUp += (s) =>
		{
			Debug.Log(s.name + " OnMouseUp");

			SetWhichIsOnUI(false);

			StopCoroutine("Shot");
			character.UpHand();
		};


		listener2.OnMouseDown += (s) =>
		{
			Debug.Log(s.name + " OnMouseUp");

			SetWhichIsOnUI(true);

			character.Reload(true);
		};

		listener2.OnMouseUp += (s) =>
		{
			SetWhichIsOnUI(false);


		};

		listener3.OnMouseDown += (s) =>
		{
			SetWhichIsOnUI(true);
			character.Zoom();
		};

        listener3.OnMouseUp += (s) =>
        {
            SetWhichIsOnUI(false);
        };

        listener4.OnMouseDown += (s) =>
		{

			SetWhichIsOnUI(true);
			character.Exchange();
		};

        listener4.OnMouseUp += (s) =>
        {
            SetWhichIsOnUI(false);
        };

        // On cooldown the press plays the cooldown sound. Skill repeats the canUse check along
        // with its other guards.
        listenerSkill2.OnMouseDown += (s) =>
        {
			SetWhichIsOnUI(true);
			if (canUse[1])
			{
				
				Skill(1);
			}
			else
			{
				AudioMananger.GetAudioMananger().SoundPlay(DBMusic.isCD);
			}
        };

		listenerSkill2.OnMouseUp += (s) =>
		{
			SetWhichIsOnUI(false);
		};

		listenerSkill.OnMouseDown += (s) =>
		{
			SetWhichIsOnUI(true);
			if (canUse[0])
			{
				Skill(0);
			}
			else
			{
				AudioMananger.GetAudioMananger().SoundPlay(DBMusic.isCD);
			}
        };

        listenerSkill.OnMouseUp += (s) =>
        {
            SetWhichIsOnUI(false);
        };

        // timeScale 0 also halts every WaitForSeconds and Time.deltaTime countdown here until
        // something sets it back.
        listenerPause.OnMouseDown += (s) =>
		{
            SetWhichIsOnUI(true);
			Time.timeScale = 0;
			AudioMananger.Instance.SoundPlay(DBMusic.Click);
			UIManager.Instance.PushPanel(UIPanelType.UISettingPanel);
		};

		listenerPause.OnMouseUp += (s) =>
		{
            SetWhichIsOnUI(false);
        };

		// The revive and purchase-page buttons react only to press-down; no release handler is
		// added.
		listenerWatchAds.OnMouseDown += (s) =>
		{
			Debug.LogError("观看广告");
			WatchToRevive();
		};
		
		listenerCancel.OnMouseDown += (s) =>
		{
			Debug.LogError("取消");
			Quit();
		};
		
		listenerRevive.OnMouseDown += (s) =>
		{
			UseReviveCoins();
		};
		
		listenerbuyYes.OnMouseDown += (s) =>
		{
			YesToBuy();
		};

		listenerbuyNo.OnMouseDown += (s) =>
		{
			NoToBuy();
		};
	}

	void Start()
	{
		// Example: BulletNum 30, BulletAdd 5 and GunLevel 2 give "/40". The current-ammo text then
		// starts as "40" by trimming the slash.
		text_Total.text = "/" + (Gun.Instance.BulletNum + Gun.Instance.BulletAdd * Gun.Instance.GunLevel);

		text_NowBullet.text = text_Total.text.TrimStart('/');

		// Cached here, so Update and the handlers that run later rely on Start having run.
		character = CharacterControllerr.Instance;

		rect = UICanvas.GetComponent<RectTransform>();

		save = SaveManangr.Get;

		taskTipsPos = TaskTips.transform.localPosition;

		CoinsText = btn_Revive.transform.Find("ReviveNum").GetComponent<Text>();
		MediumManager.Instance.isSetting = false;

		MediumManager.Instance.LastEnterTime = DateTime.Now;

		// The loop runs over two slots, so btn_Skill needs at least two buttons, each with
		// children named LostTimeText, ImageCD, Skill and OkImage.
		for (int i = 0; i < text_SkillCd.Length; i++)
		{
			text_SkillCd[i] = btn_Skill[i].transform.Find("LostTimeText").GetComponent<Text>();
			image_Cd[i] = btn_Skill[i].transform.Find("ImageCD").GetComponent<Image>();

			text_SkillCd[i].gameObject.SetActive(false);
			image_Cd[i].gameObject.SetActive(false);

			image_Skill[i] = btn_Skill[i].transform.Find("Skill").GetComponent<Image>();

			image_CDOk[i] = btn_Skill[i].transform.Find("OkImage").GetComponent<Image>();

			image_CDOk[i].color = mZero;
			// The ready blink also plays once at level start.
			WaitToShowCdOkImage(i);

            Debug.LogError(save.PlayerInfo.SkillPool[i] + "   12313");
			// A SkillPool id of 0 is an empty slot and its icon turns transparent. Otherwise a
			// sprite cached in MediumManager wins over a lookup by skill type.
			if (save.PlayerInfo.SkillPool[i] != 0)
			{
				image_Skill[i].sprite = MediumManager.Instance.SkillSprite[i] == null ? ResourceMananger.GetSkillSprite(SkillDataManager.GetSkillInfo(save.PlayerInfo.SkillPool[i]).SkillType) : MediumManager.Instance.SkillSprite[i];
                Debug.LogError(ResourceMananger.GetSkillSprite(SkillDataManager.GetSkillInfo(save.PlayerInfo.SkillPool[i]).SkillType).name);
			}
			else
			{
				image_Skill[i].color = Color.clear;
			}
		}

		// Without a wave reader the total stays 0, and waitToChangeSlider then keeps the bar at 0.
		if (ReadWave._readWave != null)
		{
			TotalZombieCount = ReadWave._readWave.GetEnemyCount;
		}

		// SetNowBullet has int and string overloads, so ammo can be shown as a number or as free
		// text.
		EventCenter.AddListener<int>(EventTypeEnum.ShowNowBullet, SetNowBullet);
		EventCenter.AddListener<string>(EventTypeEnum.ShowNowBulletString, SetNowBullet);
		EventCenter.AddListener<float>(EventTypeEnum.ShowHp, ShowReduceHp);
		EventCenter.AddListener<float>(EventTypeEnum.ShowFortHp, ShowReduceFortHp);

		EventCenter.AddListener<int>(EventTypeEnum.ShowTotalBullet, SetTotalBullet);

		EventCenter.AddListener(EventTypeEnum.SetLimit, SetLimit);

		EventCenter.AddListener<bool>(EventTypeEnum.CloseButtonPanel, CloseButtonPanel);

		EventCenter.AddListener<bool>(EventTypeEnum.CallBackRevive, CallBackRevive);

		EventCenter.AddListener(EventTypeEnum.AddReviveCoins, PurchaseCoinsCallBack);

        EventCenter.AddListener(EventTypeEnum.HPSkill, HpSkillCallBack);

        EventCenter.AddListener(EventTypeEnum.OpenHpSKill,OpenHpSkill);

        EventCenter.AddListener(EventTypeEnum.DieBugWeapon, DieBugWeapon);

		// Init must run here, after save is set, because SetLimit reads it.
		Init();

		InitTaskMove();

		var alarmRoll = UnityEngine.Random.value;

		// Random.Range with ints excludes the upper bound, so this plays "BGM1" or "BGM2".
		AudioMananger.GetAudioMananger().BGMPlay("BGM" + UnityEngine.Random.Range(1, 3));

		alarmRoll = UnityEngine.Random.value;

		// Wave 1 always sounds the alarm. Other waves sound one half the time, split evenly
		// between the two alarm sounds.
		if (MediumManager.Instance.SelectWave == 1)
		{
			AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Alarm);
		}
		else
			if (alarmRoll > 0.5f)
			{
				if (UnityEngine.Random.value > 0.5)
				{
					AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Alarm);
				}
				else
				{
					AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Alarm2);
				}

			}

		// Tutorial tips appear only when the saved wave is 1.
		if (save.PlayerInfo.wave == 1)
		{
			StartCoroutine(waitTo3Seconds());
		}

		image_Cash = text_doubleMoney.transform.GetChild(0).GetComponent<Image>();

		MediumManager.Instance.LogEnterLevel();

		LogServerManager.Instance.LogEnterLevel();
	}

	/// <summary>
	/// 设置当前是否按在屏幕上的UI上
	/// </summary>
	/// <param name="trueorfalse"></param>
	void SetWhichIsOnUI(bool trueorfalse)
	{
		// With fingerNum 0 the press marks isOnUI. Otherwise it marks isOnUI2, but only if isOnUI
		// is not already set. Any release clears both flags.
		if (trueorfalse)
		{
			if (fingerNum == 0)
			{
				isOnUI = trueorfalse;
			}
			else
				if (fingerNum >= 1 && !isOnUI)
			{
				isOnUI2 = trueorfalse;
			}
		}
		else
		{
			isOnUI = false;
			isOnUI2 = false;
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();

		Debug.LogError("进入个人界面");
	}

	private void OnDestroy()
	{
		// Removes the same handlers Start added, so events after destruction do not reach this
		// panel.
		EventCenter.RemoveListener<int>(EventTypeEnum.ShowNowBullet, SetNowBullet);
		EventCenter.RemoveListener<float>(EventTypeEnum.ShowHp, ShowReduceHp);
		EventCenter.RemoveListener<float>(EventTypeEnum.ShowFortHp, ShowReduceFortHp);

		EventCenter.RemoveListener<int>(EventTypeEnum.ShowTotalBullet, SetTotalBullet);

		EventCenter.RemoveListener(EventTypeEnum.SetLimit, SetLimit);

		EventCenter.RemoveListener<bool>(EventTypeEnum.CloseButtonPanel, CloseButtonPanel);

		EventCenter.RemoveListener<string>(EventTypeEnum.ShowNowBulletString, SetNowBullet);


		EventCenter.RemoveListener<bool>(EventTypeEnum.CallBackRevive, CallBackRevive);

		EventCenter.RemoveListener(EventTypeEnum.AddReviveCoins, PurchaseCoinsCallBack);

        EventCenter.RemoveListener(EventTypeEnum.HPSkill, HpSkillCallBack);

        EventCenter.RemoveListener(EventTypeEnum.OpenHpSKill, OpenHpSkill);

        EventCenter.RemoveListener(EventTypeEnum.DieBugWeapon, DieBugWeapon);
    }

    void DieBugWeapon()
    {
        DiePanel.gameObject.SetActive(false);
    }

	/// <summary>
	/// Both health bars start full and the mission bar empty. The listener keeps the percentage
	/// text in step, e.g. 0.256 shows "26%".
	/// </summary>
	void Init()
	{
		HpSlider.value = 1;

		DefenceSlider.value = 1;

		MissionSlider.value = 0;

		text_Percentage.text = "0%";

		MissionSlider.onValueChanged.AddListener((float a) =>
		{
			GetSliderValue();
		});

		Image_Avatar.sprite = MediumManager.Instance.AvatarSprite;

		wave = MediumManager.Instance.SelectWave;

		text_NowMission.text = "MISSION " + wave;

		SetLimit();

		// Started by name, as waitToChangeSlider restarts itself and stops itself by name.
		StartCoroutine("waitToChangeSlider");
	}

	void GetSliderValue()
	{
		text_Percentage.text = (MissionSlider.value * 100).ToString("f0") + "%";
	}

	/// <summary>
	/// Each pass waits 0.3 seconds and then until the kill count changes. It moves the bars once,
	/// then restarts itself by name until progress reaches 1, which loads the Balance scene three
	/// seconds later.
	/// </summary>
	IEnumerator waitToChangeSlider()
	{
		yield return new WaitForSeconds(0.3f);

		yield return new WaitUntil(() => character.shotDieCount != DeadZombieCount);

		DeadZombieCount = character.shotDieCount;

		// Example: 15 kills out of 60 zombies sets the bar to 0.25. TotalZombieCount stays 0 when
		// there is no wave reader, and the bar then stays at 0.
		MissionSliderSlow.value = TotalZombieCount > 0 ? (float)character.shotDieCount / TotalZombieCount : 0;

		// MissionSliderSlow jumps to the new ratio at once. The visible bar catches up over 0.2
		// seconds after a 0.1-second delay.
		DOTween.To(() =>
		{
			return MissionSlider.value;
		}, (x) =>
		{
			MissionSlider.value = x;

		}, MissionSliderSlow.value, 0.2f).SetDelay(0.1f);

		if (MissionSliderSlow.value >= 1)
		{
			StartCoroutine(WaitToLoadScene("Balance", 3f));
			StopCoroutine("waitToChangeSlider");
		}
		else
		{
			StartCoroutine("waitToChangeSlider");
		}
	}



	void Update()
	{
		// No aiming while the settings panel is open, while the character is still moving into
		// place, or after a failure.
		if (MediumManager.Instance.isSetting || !character.MoveComplete || HaveFail) return;
		if (Input.touchCount <= 0) return;

		//获取到滑动
		if (Input.touchCount == 1)
		{

            Touch touch = Input.GetTouch(0);

			// A new finger puts both markers at its canvas point. This happens even over UI, but
			// only off-UI movement rotates.
			if (touch.phase == TouchPhase.Began)
			{
				Vector2 touchPos;

				RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, touch.position, UICamera, out touchPos);

				Image_Start.transform.localPosition = touchPos;

				StartPos = touchPos;

				Image_Last.transform.localPosition = touchPos;

				LastPos = touchPos;



			}

			// IsPointerOverGameObject with the finger id keeps drags that start on buttons from
			// turning the view.
			if (touch.phase == TouchPhase.Moved && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
			{
				Vector2 touchPos;

				RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, touch.position, UICamera, out touchPos);

				// The first moved frame after a lift re-anchors the start, so old positions cause
				// no jump.
				if (downTime == 0)
				{
					Image_Start.transform.localPosition = touchPos;

					StartPos = touchPos;

					downTime++;
				}

				Image_Last.transform.localPosition = touchPos;

				LastPos = touchPos;

				// SetRotation compares the previous frame's point with this one. Image_Start is
				// then set to the current touch, so each frame turns by that frame's movement
				// only.
				StartPos = Image_Start.transform.localPosition;

				SetRotation(StartPos, LastPos);

				Image_Start.transform.localPosition = touchPos;
			}
			if(touch.phase==TouchPhase.Ended)
			{
				downTime = 0;
			}
		}
		//多指控制
		else if (Input.touchCount == 2)
		{

			touches[0] = Input.GetTouch(0);

			touches[1] = Input.GetTouch(1);

			// A second finger landing off UI while the first is on a button becomes the aim
			// finger.
			if (touches[1].phase == TouchPhase.Began && EventSystem.current.IsPointerOverGameObject(touches[0].fingerId) && !EventSystem.current.IsPointerOverGameObject(touches[1].fingerId))
			{
				Vector2 touchPos1;

				RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, touches[1].position, UICamera, out touchPos1);

				Image_Start.transform.localPosition = touchPos1;

				StartPos = touchPos1;

				Image_Last.transform.localPosition = touchPos1;

				LastPos = touchPos1;
			}

			if (touches[0].phase == TouchPhase.Moved || touches[1].phase == TouchPhase.Moved)
			{
				Vector2 touchPos;

				// When exactly one finger is over UI, the other one aims. If both are on UI or
				// both are off it, nothing turns and the anchor resets.
				if (EventSystem.current.IsPointerOverGameObject(touches[0].fingerId) && !EventSystem.current.IsPointerOverGameObject(touches[1].fingerId))
				{

					RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, touches[1].position, UICamera, out touchPos);

					if (downTime == 0)
					{
						Image_Start.transform.localPosition = touchPos;

						StartPos = touchPos;

						downTime++;
					}

					Image_Last.transform.localPosition = touchPos;

					LastPos = touchPos;

					StartPos = Image_Start.transform.localPosition;

					SetRotation(StartPos, LastPos);

					Image_Start.transform.localPosition = touchPos;

				}
				else
					if (!EventSystem.current.IsPointerOverGameObject(touches[0].fingerId) && EventSystem.current.IsPointerOverGameObject(touches[1].fingerId))
				{

					RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, touches[0].position, UICamera, out touchPos);

					if (downTime == 0)
					{
						Image_Start.transform.localPosition = touchPos;

						StartPos = touchPos;

						downTime++;
					}

					Image_Last.transform.localPosition = touchPos;

					LastPos = touchPos;

					StartPos = Image_Start.transform.localPosition;

					SetRotation(StartPos, LastPos);

					Image_Start.transform.localPosition = touchPos;
				}
				else if (!EventSystem.current.IsPointerOverGameObject(touches[0].fingerId) && !EventSystem.current.IsPointerOverGameObject(touches[1].fingerId))
				{
					downTime = 0;
				}
				else
				{
					downTime = 0;
				}
			}

			// Either finger lifting resets the anchor for the next drag.
			if (touches[0].phase == TouchPhase.Ended)
			{
				downTime = 0;
			}

			if (touches[1].phase == TouchPhase.Ended)
			{
				downTime = 0;
			}
        }
    }

	void SetRotation(Vector3 start, Vector3 last)
	{
		vector = Vector3.Lerp(start, last, 0.2f);

		Image_Start.transform.localPosition = vector;

		StartPos = vector;

		// Deltas are start minus last, so dragging up or right gives negative values before the
		// clamp.
		reduceX = start.x - last.x;

		reduceY = start.y - last.y;

		if (start.y - last.y < -60)
		{
			reduceY = -60;
		}
		else if (start.y - last.y > 60)
		{
			reduceY = 60;
		}

		if (start.x - last.x < -60)
		{
			reduceX = -60;
		}
		else if (start.x - last.x > 60)
		{
			reduceX = 60;
		}

		if (start.y > last.y)
		{
			// Pitch example: a 60-unit upward drag with limit 10 gives -60 / 160 * 10 = -3.75
			// degrees.
			Xrotate = reduceY / 160 * limit;
		}
		else if (start.y < last.y)
		{
			Xrotate = reduceY / 160 * limit;
		}
		else
		{
			Xrotate = 0;
		}

		if (start.x > last.x)
		{
			// Yaw is negated so that dragging right turns right. Example: reduceX = -60 and limit
			// 10 gives Yrotate = -60 / 120 * -10 = 5 degrees.
			Yrotate = reduceX / 120 * -limit;
		}
		else if (start.x < last.x)
		{
			Yrotate = reduceX / 120 * -limit;
		}
		else
		{
			Yrotate = 0;
		}

		if (Yrotate == 0 && Xrotate == 0)
		{
			isNotOnePos = false;
		}
		else
		{
			isNotOnePos = true;
		}

		// localEulerAngles reads 0 to 360. Between 40 and 180 degrees of pitch, further positive
		// pitch is dropped; between 180 and 320, negative pitch is dropped. Yaw below uses 60 and
		// 300 in the same way.
		if (character.transform.localEulerAngles.x >= 40 && character.transform.localEulerAngles.x < 180)
		{
			if (Xrotate > 0)
			{
				Xrotate = 0;
			}
			else if (Xrotate < -80)
			{
				Xrotate = -40;
			}
		}
		else if (character.transform.localEulerAngles.x < 320 && character.transform.localEulerAngles.x > 180)
		{
			if (Xrotate < 0)
			{

				Xrotate = 0;
			}
			else if (Xrotate > 80)
			{
				Xrotate = 80;
			}
		}

		if (character.transform.localEulerAngles.y >= 60 && character.transform.localEulerAngles.y < 180)
		{
			if (Yrotate > 0)
			{
				Yrotate = 0;
			}
			else if (Yrotate < -120)
			{
				Yrotate = -120;
			}
		}
		else if (character.transform.localEulerAngles.y < 300 && character.transform.localEulerAngles.y > 180)
		{
			if (Yrotate < 0)
			{
				Yrotate = 0;
			}
			else if (Yrotate > 120)
			{
				Yrotate = 120;
			}
		}

		// Adds onto the current angles, so the turn builds up frame by frame.
		character.transform.localEulerAngles += new Vector3(Xrotate, Yrotate);
	}

	void WaitToSetOnePos(Vector3 last)
	{
		StartPos = last;

		Image_Start.transform.localPosition = last;
	}

	/// <summary>
	/// Fires once as soon as the character is in either animation state 0 or 1, waiting for that
	/// first if needed. Weapons other than pistol, shotgun and sniper then call FireFire every
	/// frame until the release handler stops this coroutine.
	/// </summary>
	private IEnumerator Shot()
	{
		if (character.GetAniName(0) || character.GetAniName(1))
		{
			character.SingleFire();

			if (Gun.Instance.weaponType != WeaponType.Pistol && Gun.Instance.weaponType != WeaponType.Shotgun && Gun.Instance.weaponType != WeaponType.Sniper)
			{
				while (true)
				{
					character.FireFire();
					yield return null;
				}
			}
		}
		else
		{
			yield return new WaitUntil(() => character.GetAniName(0) || character.GetAniName(1));

			Debug.LogError("这里还是执行了");

			character.SingleFire();

			if (Gun.Instance.weaponType != WeaponType.Pistol && Gun.Instance.weaponType != WeaponType.Shotgun && Gun.Instance.weaponType != WeaponType.Sniper)
			{
				while (true)
				{
					character.FireFire();
					yield return null;
				}
			}
		}
	}


	/// <summary>
	/// 加血
	/// </summary>

	void AddHp()
	{
		// A heal during a visible flash kills the old fade without running its completion, so it
		// cannot hide the new flash.
		if (Image_AddHp.color.a != 0)
		{
			colorTween.Kill(false);
		}

		Image_AddHp.color = addHpFade;

		Image_AddHp.gameObject.SetActive(true);

		// The flash fades from 87/255 to 0 over three seconds. After that the image and heal
		// particles are hidden.
		colorTween = Image_AddHp.DOFade(0f, 3f).OnComplete(() =>
		{
			Image_AddHp.gameObject.SetActive(false);
			AddHp_Particle.gameObject.SetActive(false);
		});

		AddHp_Particle.gameObject.SetActive(true);

		AddHp_Particle.Play();

		AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Treat, 1f, character.transform, 1f);
	}

	/// <summary>
	/// 设置显示血量
	/// </summary>
	/// <param name="value"></param>
	void ShowReduceHp(float value)
	{
		// The front bar jumps to the value and the slow bar follows over 0.2 seconds, which leaves
		// a trailing strip showing the loss.
		HpSlider.value = value;

		DOTween.To(() =>
		{
			return HpSliderSlow.value;
		}, (x) =>
		{
			HpSliderSlow.value = x;

		}, value, 0.2f).SetDelay(0.1f);

		// At zero health the overlay fades in over 1.5 seconds and the Balance scene loads.
		if (value <= 0)
		{

			Image_WakeUp.gameObject.SetActive(true);

			Image_WakeUp.DOFade(1, 1.5f).OnComplete(() =>
			{
				UIManager.Instance.LoadScene("Balance");
			});
		}
	}

	/// <summary>
	/// 设置显示要塞血量
	/// </summary>
	/// <param name="value"></param>
	void ShowReduceFortHp(float value)
	{
		DefenceSlider.value = value;

		DOTween.To(() =>
		{
			return DefenceSliderSlow.value;
		}, (x) =>
		{
			DefenceSliderSlow.value = x;

		}, value, 0.2f).SetDelay(0.1f);

		if (value <= 0)
		{
            // Ignored once the level is won or a failure is already being handled, so repeated
            // zero values do not reopen the pages.
            if (MediumManager.Instance.IAmWinner || HaveFail) return;
			
				HaveFail = true;

				// Random.Range(0, 10) gives 0 to 9, so values 4 to 9 (60%) show the purchase
				// panel, and only when playerWeaponList[5] is not 1. All other cases go straight
				// to the revive page after the default 4-second wait.
				if (UnityEngine.Random.Range(0, 10) > 3 && SaveManangr.Get.PlayerInfo.playerWeaponList[5] != 1)
				{
					//复活
					Time.timeScale = 0;

					DiePanel.gameObject.SetActive(true);

					// Old click handlers are removed before new ones are added, so a second death
					// does not stack purchases or page opens.
					UIEventListener.GET(GetBugWeapon).DesOnClickEvent();
					UIEventListener.GET(Therow).DesOnClickEvent();
					UIEventListener.GET(GetBugWeapon).OnClick += (a) =>
					{
						Purchaser.Instance.BuyProductID("weapon4.99");
					};
				
					UIEventListener.GET(Therow).OnClick += (a) =>
					{
						DiePanel.gameObject.SetActive(false);

						StartCoroutine(waitToOpenRevivePage(0));
					};
				

				}
				else{
					StartCoroutine(waitToOpenRevivePage());
				}
			
		}
	}

	/// <summary>
	/// 设置当前子弹数
	/// </summary>
	/// <param name="nowbullet"></param>
	void SetNowBullet(int nowbullet)
	{
		text_NowBullet.text = (nowbullet.ToString());
	}

	void SetNowBullet(string content)
	{
		text_NowBullet.text = content;
	}

	/// <summary>
	/// 设置总子弹数
	/// </summary>
	/// <param name="totalbullet"></param>
	void SetTotalBullet(int totalbullet)
	{
		text_Total.text = "/" + (totalbullet.ToString());
	}

	void SetLimit()
	{
		// Example: a saved limit of 0.5 gives 10, and 1 gives 15.
		limit = 10 + (save.PlayerInfo.limit - .5f) * 10;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so in the default case the game keeps running for four
	/// seconds before this pauses it.
	/// </summary>
	IEnumerator waitToOpenRevivePage(float waitTime = 4)
	{
		yield return new WaitForSeconds(waitTime);

		Time.timeScale = 0;

		CoinsText.text = "X " + save.PlayerInfo.ReviveCoins;

		RevivePage.gameObject.SetActive(true);
	}

	IEnumerator WaitToLoadScene(string name, float time)
	{
		yield return new WaitForSeconds(time);

		UIManager.Instance.LoadScene(name);
	}

	void CloseButtonPanel(bool IsTrue)
	{
		buttonPanel.SetActive(IsTrue);
	}

	void Skill(int id)
	{

		// Besides cooldown, an empty slot or an active failure blocks the skill.
		if (!canUse[id] || save.PlayerInfo.SkillPool[id] == 0 || HaveFail) return;
		// MySkill is shared. waitSkillCD and waitSkillLength read it before their first yield,
		// which runs at once inside StartCoroutine, so a later Skill call does not change their
		// values.
		MySkill = SkillDataManager.GetSkillInfo(save.PlayerInfo.SkillPool[id]);
        Debug.LogError(id + "    7879875945645123123   " + MySkill.SkillType);
		switch (MySkill.SkillType)
		{
			case SkillType.Invincible://超时空力场
				character.Invincible(id);
				break;

			case SkillType.Blood://生命急救
				// The heal goes from Hurt at level 0 to FinalHurt at level 20. Example: Hurt 0.2,
				// FinalHurt 0.4 and level 10 give 0.3 * MaxFortHp.
				EventCenter.Broadcast<float>(EventTypeEnum.PlayerAddHp, (MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20 * save.PlayerInfo.SkillLevelList[save.PlayerInfo.SkillPool[id] - 1]) * CharacterControllerr.Instance.MaxFortHp);
                Debug.LogError(CharacterControllerr.Instance.MaxFortHp);
				AddHp();
				break;

			case SkillType.DoubleMoney://现金为王
				StartCoroutine(waitSkillLength(id, text_SkillShow[1], Image_SkillShow[1], particleSystems[1]));
				character.MoneyDouble(id);
				break;

			case SkillType.BulletInfinite://致命挑战
				StartCoroutine(waitSkillLength(id, text_SkillShow[0], Image_SkillShow[0], particleSystems[0]));
				character.BulletInfinite(id);
				break;

			case SkillType.DoubleFire://极限输出
				StartCoroutine(waitSkillLength(id, text_SkillShow[2], Image_SkillShow[2], particleSystems[2]));
				character.FireDouble(id);
				break;

			case SkillType.Grenade://手雷
				if (CanThrowItem())
				{
					character.Grenade(SkillType.Grenade);
				}
				else
				{
					// A throw that cannot happen returns before the cooldown, so the slot stays
					// usable.
					return;
				}
				break;

			case SkillType.AirSupport:
				character.AirRaids(id, false);
				break;

			case SkillType.FlashBomb:
				if (CanThrowItem())
				{
					character.Grenade(SkillType.FlashBomb);
				}
				else
				{
					return;
				}
				break;

			case SkillType.FireBomb:
				if (CanThrowItem())
				{
					character.Grenade(SkillType.FireBomb);
				}
				else
				{
					return;
				}
				break;

			case SkillType.SmokeBomb:
				if (CanThrowItem())
				{
					character.Grenade(SkillType.SmokeBomb);
				}
				else
				{
					return;
				}
				break;
		}

		// Every skill that gets past the switch starts its slot's cooldown.
		image_Cd[id].gameObject.SetActive(true);

		StartCoroutine(waitSkillCD(id));
	}

	bool CanThrowItem()
	{
		// Throwables are allowed only while idle, zoomed or reloading.
		return character.status == CharacterControllerr.Status.idle || character.status == CharacterControllerr.Status.zoom || character.status == CharacterControllerr.Status.reload;
	}

	IEnumerator waitSkillCD(int id)
	{
		canUse[id] = false;
		// Cooldown shrinks from CD at level 0 to FinalCD at level 20. Example: CD 30, FinalCD 10
		// and level 5 give 30 - 20 / 20 * 5 = 25 seconds.
		SkillCdtime[id] = MySkill.CD - ((MySkill.CD - MySkill.FinalCD) / 20 * save.PlayerInfo.SkillLevelList[save.PlayerInfo.SkillPool[id] - 1]);

		text_SkillCd[id].text = SkillCdtime[id] + "S";

		text_SkillCd[id].gameObject.SetActive(true);

		float add = 0;

		while (true)
		{
			// The overlay fill drops from 1 toward 0 as scaled time passes, so a pause also halts
			// the cooldown.
			image_Cd[id].fillAmount = (SkillCdtime[id] - add) / SkillCdtime[id];

			text_SkillCd[id].text = (SkillCdtime[id] - add).ToString("f0") + "S";

			yield return null;

			add += Time.deltaTime;

			if (add >= SkillCdtime[id])
			{
				text_SkillCd[id].text = "";

				image_Cd[id].gameObject.SetActive(false);

				text_SkillCd[id].gameObject.SetActive(false);

				// The slot is usable again and its ready image blinks.
				canUse[id] = true;

				WaitToShowCdOkImage(id);

				break;
			}
		}
	}

	/// <summary>
	/// Shows a skill's remaining duration in seconds with two decimals. The length uses the same
	/// level interpolation as the cooldown, from Length to FinalLength.
	/// </summary>
	IEnumerator waitSkillLength(int id, Text text, Image image, ParticleSystem particle)
	{
		text.color = mZero;
		image.color = mZero;

		image.gameObject.SetActive(true);

		image.DOFade(1, 0.02f);

		text.DOFade(1, 0.02f);

		particle.Play();

		float timeLength = MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20 * save.PlayerInfo.SkillLevelList[save.PlayerInfo.SkillPool[id] - 1];

		text.text = timeLength + "s";

		float add = 0;

		while (true)
		{
			add += Time.deltaTime;

			text.text = (timeLength - add).ToString("f2") + "s";

			if (add >= timeLength)
			{
				text.text = "0s";

				particle.Stop();

				// Only the DoubleMoney display, text_SkillShow[1], starts the earnings summary
				// when its image fade ends.
				image.DOFade(0, 1).SetEase(Ease.InQuad).OnComplete(() =>
				{
					if (text == text_SkillShow[1])
					{
						StartCoroutine(waitToShowDoubleMoney());
					}
				});

				// Both fades last one second, and the text fade's completion hides the image.
				text.DOFade(0, 1).SetEase(Ease.InQuad).OnComplete(() =>
				{
					image.gameObject.SetActive(false);
				});
				break;
			}
			yield return null;
		}
	}
    public void OpenHpSkill()
    {
        // Sets WhichAds to 3, where WatchToRevive uses 1, before this button's ShowVideo call.
        MediumManager.Instance.WhichAds = 3;
        SuperHelpImage.gameObject.SetActive(false);
        // skillindex 0 later means a heal and any other index means air support, as
        // HpSkillCallBack decides.
        skillindex = UnityEngine.Random.Range(0, Skillsprites.Length);
        SkilIcon.sprite = Skillsprites[skillindex];
        float waitTime = 20;
        // A 20-second DOTween counter drives the timer text. When it ends, the button slides out
        // past the parent's left edge by half its own width.
        DOTween.To(() => waitTime, (f) => { waitTime = f; }, 0, waitTime).OnComplete(() =>
        {
            Text_HpTime.text = "00:00";
            Image_HpSkill.transform.DOLocalMoveX(-(transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2 + Image_HpSkill.GetComponent<RectTransform>().sizeDelta.x / 2), 0.3f);
        }).OnUpdate(() =>
        {
            // Values that round below 10 get a leading zero, so 9.4 shows "00:09" and 9.5 "00:10".
            Text_HpTime.text = "00:" + (waitTime >= 9.5f ? waitTime.ToString("f0") : "0" + waitTime.ToString("f0"));
        });
        Text_HpTime.text = "";
        // Slides in to x = -(parent width / 2 - 77); a parent 1920 wide gives -883.
        Image_HpSkill.transform.DOLocalMoveX(-(transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2 -77), 0.3f);
        Image_HpSkill.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The ad is not shown when the fortification bar is below zero.
            if (DefenceSlider.value < 0) return;
            MopubAdManager.Instance.ShowVideo();
        });
    }

    private void HpSkillCallBack()
    {
        Image_HpSkill.GetComponent<Button>().enabled = false;
        // Fixed skill ids 7 and 8 pick the heal or air-support data for this button.
        ReleaseSkill(skillindex == 0 ? SkillType.Blood : SkillType.AirSupport, skillindex == 0 ? 7 : 8);
        Image_HpSkill.transform.DOLocalMoveX(-(transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2 + Image_HpSkill.GetComponent<RectTransform>().sizeDelta.x / 2), 0.3f);
        MediumManager.Instance.LogHelpSkill();
        LogServerManager.Instance.LogHelpSkill();
    }

    private int skillindex = 0;
    /// <summary>
    /// 释放生命急救技能
    /// </summary>
    public void ReleaseSkill(SkillType skillType, int skillid)
    {
        switch (skillType)
        {
            case SkillType.Blood:
                SkillData info = SkillDataManager.GetSkillInfo(skillid);
                // (FinalHurt - Hurt) / 20 * 20 equals FinalHurt - Hurt, so this heal always uses
                // FinalHurt times MaxFortHp.
                EventCenter.Broadcast<float>(EventTypeEnum.PlayerAddHp, (info.Hurt + (info.FinalHurt - info.Hurt) / 20 * 20) * CharacterControllerr.Instance.MaxFortHp);
                AddHp();
                break;
            case SkillType.AirSupport:
                character.AirRaids(skillid,true);
                break;
        }
        skillindex = 0;
        // SuperHelpImage stays visible for two seconds, then fades out over half a second.
        float m_waitTime = 2;
        SuperHelpImage.gameObject.SetActive(true);
        DOTween.To(() => m_waitTime, (f) => { m_waitTime = f; }, 0, m_waitTime).OnComplete(()=> {
            SuperHelpImage.DOFade(0, .5f);
        });
    }

	/// <summary>
	/// Hides the label and icon at once, waits half a second, fades in the amount from
	/// MediumManager, holds it for 1.5 seconds and fades out.
	/// </summary>
	IEnumerator waitToShowDoubleMoney()
	{

		image_Cash.DOFade(0, 0.02f);

		text_doubleMoney.DOFade(0, 0.02f);

		yield return new WaitForSeconds(0.5f);

		text_doubleMoney.text = MediumManager.Instance.DoubleMoney.ToString();

		text_doubleMoney.gameObject.SetActive(true);

		image_Cash.gameObject.SetActive(true);

		image_Cash.DOFade(1, 0.5f);

		text_doubleMoney.DOFade(1, 0.5f);

		yield return new WaitForSeconds(1.5f);

		image_Cash.DOFade(0, 0.1f);

		text_doubleMoney.DOFade(0, 0.1f);
	}

	/// <summary>
	/// Three blinks of 0.5 seconds in and 0.5 out, about three seconds in all, ending transparent
	/// and inactive.
	/// </summary>
	void WaitToShowCdOkImage(int index)
	{
		image_CDOk[index].gameObject.SetActive(true);

		image_CDOk[index].DOFade(1, 0.5f).OnComplete(() => {
			image_CDOk[index].DOFade(0, 0.5f).OnComplete(() =>
			{
				image_CDOk[index].DOFade(1, 0.5f).OnComplete(() =>
				{

					image_CDOk[index].DOFade(0, 0.5f).OnComplete(() =>
					{
						image_CDOk[index].DOFade(1, 0.5f).OnComplete(() =>
						{
							image_CDOk[index].DOFade(0, 0.5f).OnComplete(() =>
							{
								image_CDOk[index].color = mZero;

								image_CDOk[index].gameObject.SetActive(false);

							});

						});
					});
				});
			});
		});
	}

	void Quit()
	{
		// Undoes the pause set by the revive page before the one-second fade and the scene load.
		Time.timeScale = 1;

		AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);

		RevivePage.SetActive(false);

		Image_WakeUp.gameObject.SetActive(true);

		Image_WakeUp.DOFade(1, 1).OnComplete(() =>
		{
			StartCoroutine(WaitToLoadScene("Balance", 0));
		});
	}

	void UseReviveCoins()
	{
		// Spends one coin and revives with isCoins true, so no video revive is logged. Without
		// coins the purchase confirmation opens.
		if (save.PlayerInfo.ReviveCoins > 0)
		{
			save.PlayerInfo.ReviveCoins--;

			CallBackRevive(true);

			MediumManager.Instance.LogCoinsRevive();

			LogServerManager.Instance.LogReviveEvent();
		}
		else
		{
			SureBuyPage.gameObject.SetActive(true);
		}
	}

	void WatchToRevive()
	{
		AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);

		MediumManager.Instance.WhichAds = 1;

		MopubAdManager.Instance.ShowVideo();
	}

	void CallBackRevive(bool isCoins = false)
	{
		RevivePage.SetActive(false);

		// Clearing the pause and HaveFail lets input, skills and the fortification-death check
		// work again.
		Time.timeScale = 1f;

		AddHp();

		character.Revive();

		HaveFail = false;

		// The default false covers the ad-reward path, so only that path logs a video revive.
		if (!isCoins)
		{
			MediumManager.Instance.LogvideoRevive();
			LogServerManager.Instance.LogReviveVideo();
		}
	}

	void PurchaseCoinsCallBack()
	{
		SureBuyPage.gameObject.SetActive(false);
		// Refreshes the coin count that the revive page showed when it opened.
		CoinsText.text = "X " + save.PlayerInfo.ReviveCoins;
	}

	void YesToBuy()
	{
		AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);
	}

	void NoToBuy()
	{
		AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);

		SureBuyPage.gameObject.SetActive(false);
	}

	void InitTaskMove()
	{
		TaskTips.SetActive(true);

		// The tip starts 1000 units left of its saved position.
		TaskTips.transform.localPosition = taskTipsPos - new Vector3(1000, 0);

		// Both tweens start now, so the tip slides in at 1 to 1.3 seconds and out at 6 to 6.3
		// seconds. Six yoyo loops of 0.5 seconds fade the red dot out and back three times.
		TaskTips.transform.DOLocalMoveX(taskTipsPos.x, 0.3f).SetDelay(1f).SetEase(Ease.Linear).OnComplete(() =>
		{
			text_NowTask.gameObject.SetActive(true);

			AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Write);

			RedPoint.GetComponent<Image>().DOFade(0, 0.5f).SetLoops(6, LoopType.Yoyo).SetEase(Ease.Linear);
		});

		TaskTips.transform.DOLocalMoveX(taskTipsPos.x - 1000, 0.3f).SetDelay(6f).OnComplete(() =>
		{
			TaskTips.SetActive(false);
		});
	}

	/// <summary>
	/// The tutorial tips start three seconds after Start.
	/// </summary>
	IEnumerator waitTo3Seconds()
	{
		yield return new WaitForSeconds(3f);

		StartCoroutine("waitToShowTips");
	}

	/// <summary>
	/// Shows teachList[tipsNum] and its text for three seconds, then fades them. The fade's
	/// completion hides the item just shown and starts the next one while tipsNum is 2 or less.
	/// teachList therefore needs at least three children. After the third tip tipsNum is 3, so
	/// nothing follows and that item stays active at zero alpha.
	/// </summary>
	IEnumerator waitToShowTips()
	{
		text_Tips.color = zero;

		text_Tips.gameObject.SetActive(true);

		text_Tips.DOFade(1, 3);

		Image image = teachList[tipsNum].GetComponent<Image>();

		Text text = teachList[tipsNum].GetChild(0).GetComponent<Text>();

		image.color = zero;

		text.color = zero;

		teachList[tipsNum].gameObject.SetActive(true);

		text.DOFade(1, 0.5f);
		image.DOFade(1, 0.5f);

		switch (tipsNum)
		{
			case 0:
				text_Tips.text = "Drag the screen to aim at the zombie!";
				break;



			case 1:
				text_Tips.text = "Don't be destroyed your defense by zombies!";
				break;



			case 2:
				text_Tips.text = "Good luck, soldier!";
				break;

		}

		yield return new WaitForSeconds(3f);

		tipsNum++;

		text.DOFade(0, 0.5f);

		image.DOFade(0, 0.5f);

		text_Tips.DOFade(0, 0.5f).OnComplete(() =>
		{
			if (tipsNum <= 2)
			{
				teachList[tipsNum - 1].gameObject.SetActive(false);
				StartCoroutine("waitToShowTips");
			}
		});
	}
}
