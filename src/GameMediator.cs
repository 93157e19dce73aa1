/*
 * Runs a four-column card-merging board. It turns view clicks and app events into game actions and
 * turns mouse drags of the front deck card into merges or discards. It also keeps score,
 * experience, level, unlocks and skin in the injected player model. Cards exist as CardUI objects
 * in deckCards and slotCards and as Card data, which SaveGame writes to the model and
 * SaveLastCards/SaveLastDeckCards keep as a one-step snapshot for rollback. ColumnSize holds each
 * column's height and decides both where a drop is accepted and when the game ends.
 * CheckSerialCard schedules a per-column SerialCardEnd that trims the column, saves and may
 * request a red-gift check.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using System.Linq;
using System;
using System.Globalization;

public class GameMediator : EventMediator
{
	[Inject]
	public PlayerManager model { get; set; }
	[Inject]
	public GameView view { get; set; }
	[Inject]
	public AdsServiceLike ads { get; set; }

	//limits for inner column cards
	public int MaxColumnSize = 8;


	//time before card pick up
	float holdTime = 0.12f;

	//how card is positioned over the mouse position during drag	
	public float pointerOffset = 1.2f;

	//holds number of cards inside each tower
	public int[] ColumnSize = new int[4];

	//holds the 4 towers transforms
	public Transform[] slots = new Transform[4];
	/// <summary>
	/// Two deck positions: index 0 is the card the player can drag, index 1 is the next card, which
	/// moves to 0 after each play.
	/// </summary>
	public Transform[] deckSlots = new Transform[2];

	/// <summary>
	/// deckCards and slotCards hold the live card objects; slotCards entries are created lazily
	/// with room for 10 cards per column.
	/// </summary>
	private CardUI[] deckCards = new CardUI[2];
	private CardUISlot[] slotCards = new CardUISlot[4];

	/// <summary>
	/// Snapshot of the board and deck taken before each move, refresh and discard; OnRollbackClick
	/// rebuilds from it.
	/// </summary>
	private Card[] lastDeckCards = new Card[2];
	private CardSlot[] lastSlotCards = new CardSlot[4];

	/// <summary>
	/// Gates the red-gift quest check in SerialCardEnd; level-up and game end clear it, and a card
	/// with multiplier 1 in CheckSerialCard sets it again.
	/// </summary>
	private bool isCanOpenRed = true;

	public GameObject cardPrefab;
	public GameObject cardMultiplierPrefabs;
	/// <summary>
	/// Static handle set in OnRegister, so the most recently registered mediator is the one it
	/// points to.
	/// </summary>
	public static GameMediator instance;
	/// <summary>
	/// Makes LoadCard build the board only once per mediator, even if the game-start event fires
	/// again.
	/// </summary>
	private bool isInit;
	/// <summary>
	/// True only when the current skin definition exists and has its pure-colour flag set to 1.
	/// </summary>
	public bool isPureColor;

	/// <summary>
	/// View listeners and app-dispatcher listeners are wired first; then the slot, spawn and prefab
	/// references are taken from the view, replacing any inspector values, so loops over slots and
	/// deckSlots use the view's array lengths.
	/// </summary>
	public override void OnRegister()
	{
		view.Init();

		view.dispatcher.AddListener(GameView.Event_OnPauseBtnClick, OnPauseBtnClick);
		view.dispatcher.AddListener(GameView.Event_OnRefreshClick, OnRefreshClick);
		view.dispatcher.AddListener(GameView.Event_OnRollbackClick, OnRollbackClick);
		view.dispatcher.AddListener(GameView.Event_OnDiscardClick, OnDiscardClick);

		dispatcher.AddListener(ApplicationCmd.MainGame_GameStart, GameStartEnter);
		dispatcher.AddListener(ApplicationCmd.StartMediatorShow, OnShowStartGame);
		dispatcher.AddListener(ApplicationCmd.MainGame_UpdateSkin, ChangeSkinColor);
		dispatcher.AddListener(ApplicationCmd.MainGame_CloseLevelUp_AD, OnCheckPlayAd);
		dispatcher.AddListener(ApplicationCmd.MainGame_CloseLevelUp_OpenLvUPUI, OpenLvUpUI);

		dispatcher.AddListener(RedGift.RedGiftEvents.NativeAdShowReq, OnShowNativeAd);
		dispatcher.AddListener(RedGift.RedGiftEvents.NativeAdHideReq, OnHideNativeAd);
		dispatcher.AddListener(RedGift.RedGiftEvents.GiveUpReq, OnGiveUpReq);


		deckSlots = view.cardSpawn;
		slots = view.cardSlots;
		cardPrefab = view.cardPrefabs;
		cardMultiplierPrefabs = view.cardMultiplierPrefabs;
		instance = this;


	}

	/// <summary>
	/// InitDate must run before LoadCard so the skin id and counters are shown before cards are
	/// built; the guide is shown only while the player's guide flag is 1.
	/// </summary>
	void GameStartEnter()
	{
		view.OnEnterGame();
		InitDate();
		LoadCard();

		if (model.Player.isGuide == 1)
		{
			view.OnShowGuide();

		}
	}

	/// <summary>
	/// Refreshes every HUD value from the model. The experience bar is Exp divided by LevelUpExp of
	/// the current level, e.g. 30 of 120 gives 0.25, and it is full (1) when no level definition
	/// exists. CheckBuffOpen here can raise an unlock popup at start for thresholds already passed.
	/// </summary>
	void InitDate()
	{
		PlayerLevelDef levelDef = GameDefManager.INSTANCE.GetPlayerLevelDef(model.Player.Level);
		view.UpdateScoreLabValue(model.Player.Score, model.Player.HighestScore);
		view.UpdateExpValue(levelDef != null ? (float)model.Player.Exp / levelDef.LevelUpExp : 1f);
		view.UpdateLevel(model.Player.Level);
		ChageDiscard(model.Player.DiscardNum);
		view.ChageUndo(model.Player.UndoNum);
		view.ChageRocky(model.Player.RockyNum);
		view.ChangeMultiplier(model.Player.Multiple);
		GameBgView.instance.UpdataImg(model.Player.CurSkinId);
		CheckBuffOpen();
		ChangeSkinColor();
	}


	/// <summary>
	/// Builds columns and deck from saved data, then takes the first snapshot, so a rollback before
	/// any move restores the loaded state.
	/// </summary>
	void LoadCard()
	{
		if (!isInit)
		{
			LoadCards();
			LoadDeckSlotsCards();
			SaveLastCards();
			SaveLastDeckCards();
			isInit = true;
		}

	}

	/// <summary>
	/// When no skin definition matches CurSkinId, isPureColor becomes false and nothing else is
	/// redrawn.
	/// </summary>
	void ChangeSkinColor()
	{
		SkinDef skinDef = GameDefManager.INSTANCE.GetSkinDefById(model.Player.CurSkinId);
		isPureColor = skinDef != null && skinDef.isPureColor == 1 ? true : false;
		if (skinDef != null)
		{
			view.UpdateSkin(skinDef);
			GameBgView.instance.UpdataImg(model.Player.CurSkinId);
			UpdateCardSkin(model.Player.CurSkinId);
		}
	}

	/// <summary>
	/// Clearing the flag is saved at once, so the guide does not return on the next start.
	/// </summary>
	void HideGuide()
	{
		if (model.Player.isGuide == 1)
		{
			model.Player.isGuide = 0;
			model.SavePlayerData();
			view.OnHidGuide();
		}
	}
	private bool isDragging;
	private Transform targetShape;
	private CardUI targetScript;

	/// <summary>
	/// Called every frame from Update. A press can pick up only deckCards[0]. The card follows the
	/// pointer only after the press has lasted longer than holdTime, and the drop is judged on
	/// release. lastTime only grows while a card is held and is reset on every release.
	/// </summary>
	void MouseInput()
	{
		// Once the game has ended, no input is handled until endGame is cleared.
		if (CheckGameOver())
		{
			return;
		}
		// if first touch, check for objects on position
		if (Input.GetMouseButtonDown(0) && !isDragging)
		{

			// A zero-direction ray returns whatever collider lies under the pointer's world
			// position.
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100f);
			if (ray.collider != null)
			{
				// Any collider hit, card or not, dismisses the guide.
				HideGuide();
				if (ray.collider.transform.GetComponent<CardUI>())
				{
					if (deckCards[0] == ray.collider.transform.GetComponent<CardUI>())
					{
						targetScript = deckCards[0];
						isDragging = true;
						targetShape = targetScript.transform;
					}
				}
			}
		}
		//check if there is a dragable object on our touch position		

		if (targetShape == null)
		{
			return;
		}

		lastTime += Time.deltaTime;
		//position dragable object to mouse position for X seconds
		if (isDragging && lastTime > holdTime)
		{
			float xPos = Input.mousePosition.x;
			Vector3 temp = Input.mousePosition;
			// Fixed screen depth of 40 for ScreenToWorldPoint; pointerOffset then lifts the card
			// above the finger.
			Vector3 cardPos = new Vector3(xPos, temp.y, 40);
			targetShape.position = Camera.main.ScreenToWorldPoint(cardPos) + Vector3.up * pointerOffset;
		}

		if (Input.GetMouseButtonUp(0))
		{
			// drop the card and check for a collision with deck and drop box
			if (lastTime > holdTime && isDragging)
			{
				// Only the first overlapping collider is judged; the array just gives
				// OverlapCollider room for up to 9 results.
				Collider2D[] colliders = new Collider2D[9];
				targetShape.GetComponent<BoxCollider2D>().OverlapCollider(targetScript.collideLayers, colliders);
				Collider2D hit = colliders[0];

				bool isOK = false;
				if (hit != null)
				{
					CardUI cardui = hit.transform.GetComponent<CardUI>();
					// The target must be in a column (column >= 0) and be its top card, i.e. Index
					// + 1 equals that column's height. With MaxColumnSize 8, a top card at Index 6
					// accepts any card, while a top card at Index 7 (column full) accepts only a
					// matching value or a Wild card.
					if (cardui != null && cardui.column >= 0 && cardui.Index + 1 == ColumnSize[cardui.column])
					{
						if (cardui.value == targetScript.value || targetScript.Type == CardType.Wild || cardui.Index < MaxColumnSize - 1)
						{
							isOK = true;
						}
					}
				}

				if (isOK)
				{
					if (hit.transform.GetComponent<CardUI>())
					{
						// The snapshot is taken before the merge, so a rollback undoes this move.
						SaveLastCards();
						SaveLastDeckCards();
						//merge with the other card
						targetScript.CheckMergeCard(hit.transform.GetComponent<CardUI>(), true);
						CreatSpawnCard();
					}
				}
				else
				{
					// Any drop that is not an accepted merge returns the card to its default
					// position, unless it lands on the Discard area and discards remain.
					if (hit && hit.tag == "Discard")
					{
						if (model.Player.DiscardNum > 0)
						{
							Debug.Log("Discard");
							// Both snapshots are refreshed, so a roll back after the discard
							// keeps the columns and the deck of one moment.
							SaveLastCards();
							SaveLastDeckCards();
							targetScript.Discard();
							ChageDiscard(model.Player.DiscardNum - 1);
							CreatSpawnCard();
						}
						else
						{
							targetScript.Reset();
						}
					}
					else
					{
						targetScript.Reset();
					}

				}
			}
			// Runs on every release, including a quick tap under holdTime, so the next press
			// starts fresh.
			isDragging = false;
			targetShape = null;
			targetScript = null;
			lastTime = 0f;
		}

	}

	/// <summary>
	/// Multiple scales every score gain in ChangeScore; it returns to 1 here and grows by one per
	/// AddMultiple.
	/// </summary>
	public void ClearMultiple()
	{
		model.Player.Multiple = 1;
		view.ChangeMultiplier(model.Player.Multiple);
	}

	public void AddMultiple()
	{
		model.Player.Multiple += 1;
		view.ChangeMultiplier(model.Player.Multiple);
	}



	/// <summary>
	/// SetParent keeps the world transform, so the local scale is set back to 1 to match the
	/// content's scale.
	/// </summary>
	internal void SpawnMultiplier(int multiplier, Vector3 position)
	{
		GameObject cardMultiplier = Instantiate(cardMultiplierPrefabs, position, Quaternion.identity);
		CardMultiplier cardMult = cardMultiplier.GetComponent<CardMultiplier>();
		cardMult.transform.SetParent(view.cardSpawnContent.transform);
		cardMult.transform.localScale = new Vector3(1, 1, 1);
		cardMult.InitValue(multiplier);

	}

	internal void Poker2048()
	{
	}

	/// <summary>
	/// Adds score times the current multiplier (10 points at Multiple 3 adds 30) and updates the
	/// high score. Then it adds experience. Reaching LevelUpExp sets Exp to 0, dropping any excess,
	/// and raises the level by exactly one, so one call never gains two levels.
	/// </summary>
	public void ChangeScore(int score, int exp)
	{
		//改变分数
		int newScore = score * model.GetPlayerData().Multiple;

		model.SetScore(model.Player.Score + newScore);
		// ChangeHighScore can show a new-skin popup each time the score passes the best score.
		if (model.Player.Score > model.Player.HighestScore)
		{
			model.SetHighScore(model.Player.Score);
			ChangeHighScore();
		}
		view.UpdateScoreLabValue(model.Player.Score, model.Player.HighestScore);


		//改变经验值
		model.Player.Exp = model.Player.Exp + exp;

		PlayerLevelDef levelDef = GameDefManager.INSTANCE.GetPlayerLevelDef(model.Player.Level);

		if (levelDef != null)
		{
			if (model.Player.Exp >= levelDef.LevelUpExp)
			{
				model.Player.Exp = 0;
				model.SetLevel(model.Player.Level + 1);
				ChangeLevel();
			}
		}

		// levelDef was read before any level-up, so after a level-up this is 0 over the old
		// level's LevelUpExp, i.e. an empty bar.
		float expValue = levelDef != null ? (float)model.Player.Exp / levelDef.LevelUpExp : 1f;
		view.UpdateExpValue(expValue);
		view.UpdateLevel(model.Player.Level);
	}

	bool isOpenLevelUp = false;
	/// <summary>
	/// The order matters here. isOpenLevelUp is set first, and CheckBuffOpen or CheckNewSkinOpen
	/// clear it when they show their own popup. The level-up UI is then dispatched directly only if
	/// neither did; otherwise OpenLvUpUI shows it when that popup closes.
	/// </summary>
	public void ChangeLevel()
	{
		// Stops red-gift checks and rearms OnCheckPlayAd so it can run once for this level-up.
		isCanOpenRed = false;
		isPlayInterAd = false;
		isOpenLevelUp = true;
		//检查可开启道具
		CheckBuffOpen();

		//检查是否开启新的皮肤
		CheckNewSkinOpen(1);

		CheckOpenLvUpdate();
	}

	private void ChangeHighScore()
	{
		CheckNewSkinOpen(2);
	}



	/// <summary>
	/// Unlocks each item whose level threshold (options 1101 to 1104) is reached and not yet open.
	/// All such flags are set, but if several unlock in one call only the last one checked is shown
	/// in the popup. Showing a popup clears isOpenLevelUp so the level-up UI waits for it, and data
	/// is saved only when something unlocked.
	/// </summary>
	public void CheckBuffOpen()
	{
		CardType cardType = CardType.Normal;
		if (model.Player.Level >= GameDefManager.INSTANCE.GetGameOptionInt(1101))
		{
			if (model.Player.IsBombOpen != 1)
			{
				model.Player.IsBombOpen = 1;
				cardType = CardType.Bomb;
			}
		}
		if (model.Player.Level >= GameDefManager.INSTANCE.GetGameOptionInt(1102))
		{
			if (model.Player.IsRockyOpen != 1)
			{
				model.Player.IsRockyOpen = 1;
				cardType = CardType.Rocky;
			}
		}
		if (model.Player.Level >= GameDefManager.INSTANCE.GetGameOptionInt(1103))
		{
			if (model.Player.IsUndoOpen != 1)
			{
				model.Player.IsUndoOpen = 1;
				cardType = CardType.Undo;
			}
		}
		if (model.Player.Level >= GameDefManager.INSTANCE.GetGameOptionInt(1104))
		{
			if (model.Player.IsWildOpen != 1)
			{
				model.Player.IsWildOpen = 1;
				cardType = CardType.Wild;
			}
		}

		if (cardType != CardType.Normal)
		{
			dispatcher.Dispatch(ApplicationCmd.MainGame_ShowCardOpenUI, cardType);
			isOpenLevelUp = false;
			model.SavePlayerData();
		}
	}

	private void CheckOpenLvUpdate()
	{
		if (isOpenLevelUp)
		{
			dispatcher.Dispatch(ApplicationCmd.MainGame_ShowLevelUP_UI);
			return;
		}
	}


	private bool isPlayInterAd = false;
	/// <summary>
	/// Runs at most once per ChangeLevel because of isPlayInterAd. It shows an interstitial only
	/// from the level in option 1405 upward, and only on levels that are multiples of option 1407,
	/// e.g. with 5, at levels 5, 10 and 15.
	/// </summary>
	void OnCheckPlayAd()
	{
		if (isPlayInterAd)
		{
			return;
		}
		isPlayInterAd = true;
		int level = model.Player.Level;
		if (level >= GameDefManager.INSTANCE.GetGameOptionInt(1405))
		{
			int AdReturnLvNum = GameDefManager.INSTANCE.GetGameOptionInt(1407);
			if (level % AdReturnLvNum == 0)
			{
				ads.ShowInterstitialAd("OnLevelUp", OnInterstitialAdComplete);
			}
		}

	}

	/// <summary>
	/// Called when a level-up popup closes; it opens the level-up UI only when isOpenLevelUp is
	/// false, which is the case after an unlock or new-skin popup took its place.
	/// </summary>
	public void OpenLvUpUI()
	{
		if (!isOpenLevelUp)
		{
			dispatcher.Dispatch(ApplicationCmd.MainGame_ShowLevelUP_UI);
		}
	}

	void OnInterstitialAdComplete()
	{
		Debug.Log("OnInterstitialAdComplete");
	}



	/// <summary>
	/// type 1 checks skins unlocked by level, type 2 skins unlocked by highest score. Only skins
	/// that are not yet open and whose Id is above NotAlertOpenSkinId qualify. Only the first
	/// qualifying skin in definition order is announced per call. Only the level case clears
	/// isOpenLevelUp, deferring the level-up UI.
	/// </summary>
	public void CheckNewSkinOpen(int type)
	{
		
		foreach (SkinDef skinDef in GameDefManager.INSTANCE.GetSkinDefs())
		{
			if (skinDef.unlockType == type)
			{
				//检查开启条件的是否已经开启、新皮肤、开启条件是否大于新皮肤ID
				if (type == 1 && skinDef.unlockParameter <= model.Player.Level && !model.Player.GetIsOpenSkin(skinDef.Id) && model.Player.NotAlertOpenSkinId < skinDef.Id)
				{
					isOpenLevelUp = false;
					dispatcher.Dispatch(ApplicationCmd.MainGame_ShowNewCardUI, skinDef.Id);
                    return;
                }
				else if (type == 2 && skinDef.unlockParameter <= model.Player.HighestScore && !model.Player.GetIsOpenSkin(skinDef.Id) && model.Player.NotAlertOpenSkinId < skinDef.Id)
				{
					dispatcher.Dispatch(ApplicationCmd.MainGame_ShowNewCardUI, skinDef.Id);
                    return;
                }

			}
		}
	}

	public void RecoverGame()
	{
		endGame = false;
	}


	public GameMediator()
	{
	}

	/// <summary>
	/// Resets the run for a fresh start: endGame is cleared and the multiplier returns to 1.
	/// Columns are emptied without awarding score, the score goes to 0 and the counters are set to
	/// 1 undo, 1 rollback and 2 discards, then everything is saved.
	/// </summary>
	public void ClearRecoverGame()
	{
		endGame = false;
		ClearMultiple();
		ClearAllCard();
		model.Player.Score = 0;
		model.Player.UndoNum = 1;
		model.Player.RockyNum = 1;
		model.Player.DiscardNum = 2;
		ChageDiscard(model.Player.DiscardNum);
		view.ChageUndo(model.Player.UndoNum);
		view.ChageRocky(model.Player.RockyNum);
		view.UpdateScoreLabValue(model.Player.Score, model.Player.HighestScore);
		SaveGame();
	}

	/// <summary>
	/// Promotes the next card to the draggable slot, updating defaultPosition so a later Reset
	/// returns it there. It then builds a new next card at deckSlots[1]. The special type is rolled
	/// in order Bomb, Rocky, Undo, Wild, and each roll happens only if the earlier ones failed, so
	/// earlier types win when several would pass.
	/// </summary>
	void CreatSpawnCard()
	{
		deckCards[0] = deckCards[1];
		deckCards[0].transform.position = deckSlots[0].position;
		deckCards[0].transform.SetParent(view.cardSpawnContent.transform.Find("cardPos1").transform);
		deckCards[0].defaultPosition = deckSlots[0].position;

		CardType cardType = CardType.Normal;
		if (isBomb())
		{
			cardType = CardType.Bomb;
		}
		else if (isRevocation())
		{
			cardType = CardType.Rocky;
		}
		else if (isSwitch())
		{
			cardType = CardType.Undo;
		}
		else if (isWild())
		{
			cardType = CardType.Wild;
		}
		// Shows the one-time introduction for a special card the first time it is dealt.
		CheckFirstGetBuffCard(cardType);
		Card card = Card.CreateCard(cardType, GameDefManager.INSTANCE.RandomCard());
		GameObject newCard = Instantiate(cardPrefab, deckSlots[1].position, Quaternion.identity);
		CardUI newCardScippt = newCard.GetComponent<CardUI>();
		newCardScippt.SkinID = model.Player.CurSkinId;
		newCard.transform.SetParent(view.cardSpawnContent.transform.Find("cardPos2").transform);
		newCard.transform.localScale = new Vector3(1, 1, 1);
		newCardScippt.InitValue(card);
		newCardScippt.Activate();
		newCardScippt.cardDropGlow.enabled = false;
		deckCards[1] = newCardScippt;
		// Each new deal is saved at once, so the board on disk matches what is on screen.
		SaveGame();
	}

	/// <summary>
	/// The per-type first-seen flag is set in the model here; it is written to disk by the SaveGame
	/// at the end of CreatSpawnCard.
	/// </summary>
	void CheckFirstGetBuffCard(CardType cardType)
	{
		if (cardType == CardType.Normal)
		{
			return;
		}
		if (cardType == CardType.Rocky)
		{
			if (model.Player.IsFirstRockyOpen != 1)
			{
				model.Player.IsFirstRockyOpen = 1;
				dispatcher.Dispatch(ApplicationCmd.MainGame_ShowCardUI, cardType);
			}
		}
		else if (cardType == CardType.Undo)
		{
			if (model.Player.IsFirstUndoOpen != 1)
			{
				model.Player.IsFirstUndoOpen = 1;
				dispatcher.Dispatch(ApplicationCmd.MainGame_ShowCardUI, cardType);
			}
		}
		else if (cardType == CardType.Wild)
		{
			if (model.Player.IsFirstWildOpen != 1)
			{
				model.Player.IsFirstWildOpen = 1;
				dispatcher.Dispatch(ApplicationCmd.MainGame_ShowCardUI, cardType);
			}
		}
		else if (cardType == CardType.Bomb)
		{
			if (model.Player.IsFirstBombOpen != 1)
			{
				model.Player.IsFirstBombOpen = 1;
				dispatcher.Dispatch(ApplicationCmd.MainGame_ShowCardUI, cardType);
			}
		}

	}

	/// <summary>
	/// Random.Range(0, 10000) gives 0 to 9999. The option string is parsed with invariant culture
	/// and scaled by 10000, e.g. "0.05" gives 500, so 501 of 10000 draws pass. The card type must
	/// also be unlocked, though the draw happens either way. The three methods below follow the
	/// same rule with options 1106 to 1108.
	/// </summary>
	bool isBomb()
	{
		int randomNumber = UnityEngine.Random.Range(0, 10000);
		int threshold = Mathf.RoundToInt(float.Parse(GameDefManager.INSTANCE.GetGameOptionString(1105), CultureInfo.InvariantCulture) * 10000);
		if (randomNumber <= threshold && model.Player.IsBombOpen == 1)
		{
			return true;
		}
		return false;
	}

	bool isRevocation()
	{
		int randomNumber = UnityEngine.Random.Range(0, 10000);
		int threshold = Mathf.RoundToInt(float.Parse(GameDefManager.INSTANCE.GetGameOptionString(1106), CultureInfo.InvariantCulture) * 10000);
		if (randomNumber <= threshold && model.Player.IsRockyOpen == 1)
		{
			return true;
		}
		return false;
	}

	bool isSwitch()
	{
		int randomNumber = UnityEngine.Random.Range(0, 10000);
		int threshold = Mathf.RoundToInt(float.Parse(GameDefManager.INSTANCE.GetGameOptionString(1107), CultureInfo.InvariantCulture) * 10000);
		if (randomNumber <= threshold && model.Player.IsUndoOpen == 1)
		{
			return true;
		}
		return false;
	}

	bool isWild()
	{
		int randomNumber = UnityEngine.Random.Range(0, 10000);
		int threshold = Mathf.RoundToInt(float.Parse(GameDefManager.INSTANCE.GetGameOptionString(1108), CultureInfo.InvariantCulture) * 10000);
		if (randomNumber <= threshold && model.Player.IsWildOpen == 1)
		{
			return true;
		}
		return false;
	}

	public bool endGame = false;
	/// <summary>
	/// endGame latches: once true it is returned without re-checking, so EndGame runs only once.
	/// The game ends only when every column's height is at least MaxColumnSize, e.g. all four at 8.
	/// </summary>
	public bool CheckGameOver()
	{
		if (endGame)
		{
			return endGame;
		}

		bool isEnd = true;
		for (int i = 0; i < ColumnSize.Length; i++)
		{
			if (ColumnSize[i] < MaxColumnSize)
			{
				isEnd = false;
			}
		}
		if (isEnd)
		{
			endGame = true;
			EndGame();
		}
		else
		{
			endGame = false;
		}
		return endGame;
	}


	/// <summary>
	/// Score is zeroed and the board cleared without awarding score before the save. The game-over
	/// screen follows 1.3 seconds later through Invoke, which finds ShowGameOver by name, so
	/// renaming it breaks the call.
	/// </summary>
	public void EndGame()
	{
		isCanOpenRed = false;
		model.Player.Score = 0;
		view.UpdateScoreLabValue(model.Player.Score, model.Player.HighestScore);
		ClearAllCard();
		SaveGame();
		Invoke("ShowGameOver", 1.3f);
	}
	void ShowGameOver()
	{
		dispatcher.Dispatch(ApplicationCmd.MainGame_ShowPauseUI);
	}
	/// <summary>
	/// Rebuilds each column from saved Card data, skipping null entries. A column's height ends as
	/// the last built index plus one, and CheckColumnEmpty guarantees a card at index 0.
	/// </summary>
	void LoadCards()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			Card[] cards = model.Player.GetCardsInSlot(i);
			for (int j = 0; j < cards.Length; j++)
			{
				if (cards[j] != null)
				{
					CreadCard(i, j, cards[j]);
				}
			}

			CheckColumnEmpty(i);
		}
	}

	/// <summary>
	/// A column with no card at index 0 gets a Normal card of value 0 there, which also sets its
	/// height to 1.
	/// </summary>
	void CheckColumnEmpty(int column)
	{
		if (slotCards[column] != null)
		{
			if (slotCards[column].Cards[0] == null)
			{
				CreadCard(column, 0, Card.CreateCard(CardType.Normal, 0));

			}
		}
		else
		{
			slotCards[column] = new CardUISlot();
			slotCards[column].Cards = new CardUI[10];
			CreadCard(column, 0, Card.CreateCard(CardType.Normal, 0));

		}
	}

	/// <summary>
	/// Places card j of column i 0.5 units below the previous one, so index 3 sits 1.5 units under
	/// the slot. It sets the column height to j + 1, records the card in slotCards and disables the
	/// collider of the card beneath, so only the top card can be a drop target.
	/// </summary>
	void CreadCard(int i, int j, Card c)
	{
		GameObject newCard = Instantiate(cardPrefab, slots[i].position, Quaternion.identity);
		CardUI newCardScippt = newCard.GetComponent<CardUI>();
		newCardScippt.column = i;
		newCardScippt.Index = j;
		ColumnSize[i] = j + 1;
		newCard.transform.position = slots[i].position + new Vector3(0, -0.5f * newCardScippt.Index, 0);
		newCard.transform.SetParent(view.cardSlotsContent.transform);
		newCard.transform.localScale = new Vector3(1, 1, 1);
		newCardScippt.cardDropGlow.enabled = false;
		newCardScippt.SkinID = model.Player.CurSkinId;
		newCardScippt.InitValue(c);
		newCardScippt.Activate();
		SetCardsInSlot(i, j, newCardScippt);
		CheckLastCard(i, j);
	}

	public void CheckLastCard(int slotId, int index)
	{
		if (slotCards != null && slotCards[slotId] != null && slotCards[slotId].Cards.Length != 0)
		{
			if (index > 0)
			{
				if (slotCards[slotId].Cards[index - 1] != null)
				{
					slotCards[slotId].Cards[index - 1].DeactivateBox();
				}
			}
		}
	}



	/// <summary>
	/// Deck cards are read from the saved spawn cards and parented under "cardPos1" or "cardPos2"
	/// by index.
	/// </summary>
	void LoadDeckSlotsCards()
	{
		for (int i = deckSlots.Length - 1; i >= 0; i--)
		{
			Card card = model.Player.GetSpawnCard(i);
			GameObject newCard = Instantiate(cardPrefab, deckSlots[i].position, Quaternion.identity);
			CardUI newCardScippt = newCard.GetComponent<CardUI>();
			newCard.transform.SetParent(view.cardSpawnContent.transform.Find("cardPos" + (i + 1)).transform);
			newCard.transform.localScale = new Vector3(1, 1, 1);
			newCardScippt.SkinID = model.Player.CurSkinId;
			newCardScippt.InitValue(card);
			newCardScippt.Activate();
			newCardScippt.cardDropGlow.enabled = false;
			deckCards[i] = newCardScippt;
		}
	}

	/// <summary>
	/// Snapshots first so a rollback can bring back the deck from before the refresh. Both deck
	/// cards are replaced with Normal cards only, so a refresh never deals special types.
	/// </summary>
	void RefDeckCard()
	{
		SaveLastCards();
		SaveLastDeckCards();
		for (int i = deckSlots.Length - 1; i >= 0; i--)
		{
			deckCards[i].Discard();
			deckCards[i] = null;
			Card card = Card.CreateCard(CardType.Normal, GameDefManager.INSTANCE.RandomCard());
			GameObject newCard = Instantiate(cardPrefab, deckSlots[i].position, Quaternion.identity);
			CardUI newCardScippt = newCard.GetComponent<CardUI>();
			newCard.transform.SetParent(view.cardSpawnContent.transform.Find("cardPos" + (i + 1)).transform);
			newCard.transform.localScale = new Vector3(1, 1, 1);
			newCardScippt.SkinID = model.Player.CurSkinId;
			newCardScippt.InitValue(card);
			newCardScippt.Activate();
			newCardScippt.cardDropGlow.enabled = false;
			deckCards[i] = newCardScippt;
		}

	}

	/// <summary>
	/// Each column is written up to its first empty entry, in an array as long as the slot (10)
	/// with nulls after that. The deck is written as a two-element array, and the model is saved to
	/// disk last.
	/// </summary>
	public void SaveGame()
	{
		for (int i = 0; i < slotCards.Length; i++)
		{
			if (slotCards[i] != null)
			{
				int length = slotCards[i].Cards.Length;
				Card[] cs = new Card[length];
				for (int j = 0; j < length; j++)
				{
					if (slotCards[i].Cards[j] == null)
					{
						break;
					}
					Card c = slotCards[i].Cards[j].GetCardData();
					cs[j] = c;
				}
				model.Player.SetCardsInSlot(i, cs);
			}
		}

		Card[] cos = new Card[2];
		for (int i = 0; i < deckCards.Length; i++)
		{
			if (deckCards[i] != null)
			{
				Card c = deckCards[i].GetCardData();
				cos[i] = c;
			}
		}
		model.Player.SpawnCards = cos;
		model.SavePlayerData();

	}

	void SaveLastDeckCards()
	{
		for (int i = 0; i < deckCards.Length; i++)
		{
			if (deckCards[i] != null)
			{
				Card c = deckCards[i].GetCardData();
				lastDeckCards[i] = c;
			}
		}

	}

	/// <summary>
	/// Unlike SaveGame, empty entries are skipped rather than ending the column, so gaps keep their
	/// positions in the snapshot.
	/// </summary>
	void SaveLastCards()
	{
		for (int i = 0; i < slotCards.Length; i++)
		{
			if (slotCards[i] != null)
			{
				int length = slotCards[i].Cards.Length;
				Card[] cs = new Card[length];
				for (int j = 0; j < length; j++)
				{
					if (slotCards[i].Cards[j] != null)
					{
						Card c = slotCards[i].Cards[j].GetCardData();
						cs[j] = c;
					}
				}
				if (lastSlotCards[i] == null)
				{
					lastSlotCards[i] = new CardSlot();
					lastSlotCards[i].Cards = new Card[10];
				}
				lastSlotCards[i].Cards = cs;
			}
		}

	}



	/// <summary>
	/// Creates the column's 10-entry slot on first use; index must lie from 0 to 9.
	/// </summary>
	public void SetCardsInSlot(int slotId, int index, CardUI cardui)
	{
		if (slotCards == null)
		{
			slotCards = new CardUISlot[4];
		}
		if (slotCards[slotId] == null)
		{
			slotCards[slotId] = new CardUISlot();
			slotCards[slotId].Cards = new CardUI[10];
		}

		slotCards[slotId].Cards[index] = cardui;
	}

	public void ClearCardsInSlot(int slotId, int index)
	{
		if (slotCards == null)
		{
			slotCards = new CardUISlot[4];
		}
		if (slotCards[slotId] == null)
		{
			slotCards[slotId] = new CardUISlot();
			slotCards[slotId].Cards = new CardUI[10];
		}

		slotCards[slotId].Cards[index] = null;
	}


	/// <summary>
	/// The card count is taken before entries are removed and passed to every card. Index 0 is
	/// cleared through ClearOneCard and the others through ClearCard. isAdScore is passed on to
	/// them, and ClearAllCard sets it false. Every entry is then set to null.
	/// </summary>
	public void ClearColumn(int column, bool isAdScore = true)
	{
		if (slotCards[column] != null)
		{
			if (slotCards[column].Cards != null)
			{
				int num = GetSlotCardsSize(column);
				for (int i = 0; i < slotCards[column].Cards.Length; i++)
				{
					CardUI cardUI = slotCards[column].Cards[i];
					if (cardUI != null)
					{
						if (i == 0)
						{
							cardUI.ClearOneCard(num, isAdScore);
						}
						else
						{
							cardUI.ClearCard(num, isAdScore);
						}
					}
					ClearCardsInSlot(column, i);
					
				}
			}
		}


	}

	public int GetSlotCardsSize(int column)
	{
		int num = 0;
		if (slotCards[column] != null)
		{
			if (slotCards[column].Cards != null)
			{

				for (int i = 0; i < slotCards[column].Cards.Length; i++)
				{
					if (slotCards[column].Cards[i] != null)
					{
						num++;
					}

				}
			}
		}
		return num;
	}

	public void ClearAllCard()
	{
		for (int i = 0; i < 4; i++)
		{
			ClearColumn(i, false);
		}
	}

	void OnPauseBtnClick()
	{
		SaveGame();
		dispatcher.Dispatch(ApplicationCmd.MainGame_ShowPauseUI);

	}

	/// <summary>
	/// A refresh spends one undo; with none left, a rewarded ad is offered whose completion grants
	/// one through ChageUndo.
	/// </summary>
	void OnRefreshClick()
	{
		if (model.Player.UndoNum > 0)
		{
			RefDeckCard();
			model.Player.UndoNum -= 1;
			view.ChageUndo(model.Player.UndoNum);
			SaveGame();
		}
		else
		{
			ads.ShowRewarded("OnRefreshClick", ChageUndo);
		}
	}

	/// <summary>
	/// Spends one rollback. The current cards are destroyed and the board and deck rebuilt from the
	/// last snapshot. The snapshot is not refreshed here, so a second rollback returns to the same
	/// state.
	/// </summary>
	void OnRollbackClick()
	{
		if (model.Player.RockyNum > 0)
		{
			ClearDeckCard();
			ClearSlotCard();
			LoadCardsByLast();
			LoadDeckSlotsCardsByLast();
			model.Player.RockyNum -= 1;
			view.ChageRocky(model.Player.RockyNum);
			SaveGame();
		}
		else
		{
			ads.ShowRewarded("OnRollbackClick", ChageRocky);
		}
	}

	/// <summary>
	/// An extra discard is offered through a rewarded ad only while fewer than 2 remain and no card
	/// is being dragged.
	/// </summary>
	void OnDiscardClick()
	{
		if (model.Player.DiscardNum < 2 && targetScript == null)
		{
			ads.ShowRewarded("OnDiscardClick", showAdComplete);
		}
	}

	void OnShowStartGame()
	{
		view.OnShowStartGame();
	}

	void showAdComplete()
	{
		ChageDiscard(model.Player.DiscardNum + 1);
	}

	/// <summary>
	/// Same rebuild as LoadCards, but from the snapshot; a column with no snapshot still gets its
	/// index-0 card.
	/// </summary>
	void LoadCardsByLast()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (lastSlotCards[i] != null)
			{
				Card[] cs = lastSlotCards[i].Cards;
				for (int j = 0; j < cs.Length; j++)
				{
					if (cs[j] != null)
					{
						CreadCard(i, j, cs[j]);
					}
				}
			}


			CheckColumnEmpty(i);
		}
	}


	void LoadDeckSlotsCardsByLast()
	{
		for (int i = deckSlots.Length - 1; i >= 0; i--)
		{
			Card card = lastDeckCards[i];
			GameObject newCard = Instantiate(cardPrefab, deckSlots[i].position, Quaternion.identity);
			CardUI newCardScippt = newCard.GetComponent<CardUI>();
			newCard.transform.SetParent(view.cardSpawnContent.transform.Find("cardPos" + (i + 1)).transform);
			newCard.transform.localScale = new Vector3(1, 1, 1);
			newCardScippt.SkinID = model.Player.CurSkinId;
			newCardScippt.InitValue(card);
			newCardScippt.Activate();
			newCardScippt.cardDropGlow.enabled = false;
			deckCards[i] = newCardScippt;
		}
	}


	void ClearDeckCard()
	{
		for (int i = deckCards.Length - 1; i >= 0; i--)
		{
			if (deckCards[i] != null)
			{
				deckCards[i].Discard();
				deckCards[i] = null;
			}

		}
	}

	void ClearSlotCard()
	{
		for (int i = 0; i < slotCards.Length; i++)
		{
			if (slotCards[i] != null)
			{
				for (int j = 0; j < slotCards[i].Cards.Length; j++)
				{
					// Unity's object bool check is false for null and for destroyed objects.
					if (slotCards[i].Cards[j])
					{
						slotCards[i].Cards[j].Discard();
						slotCards[i].Cards[j] = null;
					}
				}
			}
		}
	}

	private void Start()
	{



	}

	private void Update()
	{
		MouseInput();
	}

	CardUI serialCard0, serialCard1, serialCard2, serialCard3;
	/// <summary>
	/// Remembers the latest card per column for its SerialCardEnd. A card at index 0 flagged
	/// isAllClear turns blank; any other card checks against and merges with the card below it. The
	/// per-column end call is cancelled and rescheduled 0.9 seconds out on every call, so it fires
	/// once, 0.9 seconds after the last activity in that column.
	/// </summary>
	public void CheckSerialCard(int column, CardUI cardUI)
	{
		CardUISlot cardUISlot = slotCards[column];
		if (cardUISlot != null && cardUISlot.Cards != null)
		{

			if (cardUI.Index >= 0)
			{
				if (column == 0)
				{
					serialCard0 = cardUI;
				}
				else if (column == 1)
				{
					serialCard1 = cardUI;
				}
				else if (column == 2)
				{
					serialCard2 = cardUI;
				}
				else if (column == 3)
				{
					serialCard3 = cardUI;
				}

				// A card with multiplier 1 allows red-gift checks again after a level-up or game
				// end blocked them.
				if(cardUI.multiplier == 1)
                {
					isCanOpenRed = true;
                }

				if (cardUI.Index == 0)
				{
					if (cardUI.isAllClear)
					{
						//第0张卡消失
						cardUI.SetBlankCard();
					}
				}
				else
				{
					CardUI previousCard = cardUISlot.Cards[cardUI.Index - 1];
					if (previousCard != null && cardUI != previousCard)
					{
						cardUI.CheckSerial();
						cardUI.CheckMergeCard(previousCard, false);
					}
				}

				if (IsInvoking("SerialCardEnd" + column))
				{
					CancelInvoke("SerialCardEnd" + column);
				}
				Invoke("SerialCardEnd" + column, 0.9f);
			}
		}
	}

	void SerialCardEnd0()
	{
		SerialCardEnd(serialCard0);
	}
	void SerialCardEnd1()
	{
		SerialCardEnd(serialCard1);
	}
	void SerialCardEnd2()
	{
		SerialCardEnd(serialCard2);
	}
	void SerialCardEnd3()
	{
		SerialCardEnd(serialCard3);
	}


	float lastTime;
	float lastReqTime;
	/// <summary>
	/// Resets the card's multiplier and speed and enables its collider again. It drops every column
	/// entry above it and saves. A red-gift quest check is sent at most once every 10 seconds of
	/// game time and only while isCanOpenRed is set; lastReqTime starts at 0, so the first check
	/// needs Time.time above 10.
	/// </summary>
	public void SerialCardEnd(CardUI card)
	{
		if (card != null)
		{
			card.multiplier = 1;
			card.speed = 1f;
			card.ReactivateBox();
			ClearUpCard(card.column, card.Index);
			SaveGame();
		}


		float time = Time.time;


		if (time - lastReqTime > 10 && isCanOpenRed)
		{
			lastReqTime = time;
			dispatcher.Dispatch(RedGift.RedGiftEvents.CheckQuestStateReq);
		}
	}


	/// <summary>
	/// Entries above index are only removed from slotCards, not destroyed here. The height is
	/// recounted from the remaining entries: entries 0 to 3 with index 1 leave a height of 2.
	/// </summary>
	public void ClearUpCard(int column, int index)
	{
		CardUISlot cardUISlot = slotCards[column];
		for (int i = 0; i < cardUISlot.Cards.Length; i++)
		{
			if (cardUISlot.Cards[i] != null)
			{
				if (i > index)
				{
					Debug.Log("清理:" + column + "-" + i + "# " + cardUISlot.Cards[i].GetCardData().ToString());
					cardUISlot.Cards[i] = null;
				}
			}
		}
		ColumnSize[column] = GetSlotCardsSize(column);
	}

	public void ChageRocky()
	{
		model.AddRocky();
		view.ChageRocky(model.Player.RockyNum);
	}

	public void ChageUndo()
	{
		model.AddUndo();
		view.ChageUndo(model.Player.UndoNum);
	}

	public void ChageDiscard(int value)
	{
		model.Player.DiscardNum = value;
		view.ChageDiscard(model.Player.DiscardNum);
	}


	/// <summary>
	/// Stores the new skin id and redraws every deck and column card with it.
	/// </summary>
	void UpdateCardSkin(int value)
	{
		model.Player.CurSkinId = value;
		for (int i = 0; i < deckCards.Length; i++)
		{
			if (deckCards[i] != null)
			{
				CardUI newCardScippt = deckCards[i];
				newCardScippt.SkinID = value;
				newCardScippt.UpdateValue();
			}
		}

		for (int i = 0; i < slotCards.Length; i++)
		{
			if (slotCards[i] != null)
			{
				int length = slotCards[i].Cards.Length;
				for (int j = 0; j < length; j++)
				{
					if (slotCards[i].Cards[j] != null)
					{
						CardUI newCardScippt = slotCards[i].Cards[j];
						newCardScippt.SkinID = value;
						newCardScippt.UpdateValue();
					}
				}
			}
		}
	}


	/// <summary>
	/// The payload must carry a Rect, where the native ad is placed; the banner is hidden while it
	/// shows and brought back by OnHideNativeAd.
	/// </summary>
	void OnShowNativeAd(IEvent payload)
	{
		Rect rect = (Rect)payload.data;
		ads.ShowNativeAd("redPack ad", rect);
		ads.hideBannerAd();
	}

	void OnHideNativeAd()
	{
		ads.CloseNativeAd();
		ads.reshowBannerAd();
	}

	/// <summary>
	/// Counts red-gift give-ups only when option 1406 is 1. When the count reaches a positive
	/// option 1408, e.g. the third give-up with 3, an interstitial is shown and the count restarts
	/// at 0. The count is saved on every counted give-up.
	/// </summary>
	void OnGiveUpReq()
	{
		if (GameDefManager.INSTANCE.GetGameOptionInt(1406) == 1)
		{
			model.Player.RedGiftGiveUpTimes += 1;
			int AdReturnGiveUpNum = GameDefManager.INSTANCE.GetGameOptionInt(1408);
			if (AdReturnGiveUpNum > 0 && model.Player.RedGiftGiveUpTimes >= AdReturnGiveUpNum)
			{
				model.Player.RedGiftGiveUpTimes = 0;
				ads.ShowInterstitialAd("OnGiveUpReq", OnInterstitialAdComplete);
			}

			model.SavePlayerData();
		}

	}
	public void OnHide()
	{
		view.OnHide();
	}

	System.Action onSuccessCallBack;
	/// <summary>
	/// Only one callback is held; a second call before the ad completes replaces the first, and it
	/// is called only through PlayAdComplete.
	/// </summary>
	public void PlayVoidAd(Action onSuccess)
	{
		onSuccessCallBack = onSuccess;
		ads.ShowRewarded("OnRedPlayAd", PlayAdComplete);
	}

	void PlayAdComplete()
	{
		onSuccessCallBack();
	}
}
