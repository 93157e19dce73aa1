/*
 * A debug panel that exercises services from the StrangeIoC context and only logs what it sees.
 * Start resolves the config manager, the context dispatcher and GSLogReportTests, builds a
 * "TestMission" button under Canvas when one is assigned, and hooks TestMissionButton. OnGUI
 * redraws a column of IMGUI buttons every frame. Each button runs one check: a JSON round trip, an
 * SDK login report, a delayed callback, settings requests sent through the dispatcher, message
 * lookups in several locales, or a property copy from JSON. Buttons that use the fields set in
 * Start depend on Start having run first.
 */
using System.Text;
using LitJson;
using Zalrevik;
using Zalrevik.I18n;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 配置管理器测试
/// </summary>
public class GameDefManagerTest : MonoBehaviour
{
	public GameObject Canvas;
	public Button TestMissionButton;

	public GSLogReportTests GSLogReportTests { get; set; }

	/// <summary>
	/// 游戏配置管理
	/// </summary>
	private GameDefManager gameDefManager;
	private IEventDispatcher eventDispatcher;

	public void Start()
	{
		GameObject.FindWithTag("MainCamera");

		// All three are resolved from the StrangeIoC context in Start. Buttons that use them before
		// Start would hit null.
		gameDefManager = StrangeIocUtils.GetInstance<GameDefManager>();
		eventDispatcher = StrangeIocUtils.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
		GSLogReportTests = StrangeIocUtils.GetInstance<GSLogReportTests>();

		if (this.Canvas != null)
		{
			// The RectTransform replaces the default Transform so the object can lay out under a
			// UI canvas, and the Image gives the Button a visible graphic.
			GameObject testMissionButtonObject = new GameObject("TestMissionButton", typeof(Button), typeof(RectTransform), typeof(Image));
			testMissionButtonObject.GetComponent<RectTransform>().localScale = Vector3.one;
			testMissionButtonObject.transform.localScale = Vector3.one;
			testMissionButtonObject.transform.SetParent(this.Canvas.transform);
			// The child is named "Text" because the next lines find the label by that exact name.
			new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(testMissionButtonObject.transform);

			Button button = testMissionButtonObject.GetComponent<Button>();
			button.transform.Find("Text").GetComponent<Text>().text = "TestMission";
			// The runtime button, the inspector button and the IMGUI button all call the same
			// handler.
			button.onClick.AddListener(TestGetMissionStartBall);
		}

		if (TestMissionButton != null)
		{
			TestMissionButton.onClick.AddListener(TestGetMissionStartBall);
		}

	}

	private void OnGUI()
	{

		// x never moves because xMove is 0, so the buttons form one column at x = 100, each 60
		// pixels below the last: the first at y = 160, the second at 220, and so on.
		int x = 100;
		int xMove = 0;
		int y = 100;
		int yMove = 60;
		int width = 150;
		int height = 50;

		// The assignments in each Rect run before that button is drawn. Inserting a button pushes
		// every button below it down by 60.
		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "env"))
		{
			TestEnv();

			// Three cards are built from raw values, serialized by LitJson and parsed back below,
			// so the two logs can be compared for a round trip.
			string json = JsonMapper.ToJson(new Card[] { Card.FromValue(5), Card.FromValue(257), Card.FromValue(258) });
			Debug.LogFormat("Cards {0}", json);
			Card[] cards = JsonMapper.ToObject<Card[]>(json);
			Debug.LogFormat("Cards {0}", ObjectUtils.NullSafeToString(cards, true));
			// The JSON sets only Age, which shows how the mapper fills a PlayerData from a partial
			// object.
			PlayerData player = JsonMapper.ToObject<PlayerData>("{\"Age\":18}");
			Debug.LogFormat("player2 {0}", ObjectUtils.ToStringReflection(player));
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "sdk"))
		{
			StrangeIocUtils.GetInstance<SdkManager>().ReportLogin();
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "delay"))
		{
			Debug.Log("[test delay] delay start");
			// "delay start" logs at once and "delay execute" comes from the callback given a 2f
			// delay, so the gap between the two log lines shows whether the delay works.
			AsyncTaskUtils.Invoke(() =>
			{
				Debug.Log("[test delay] delay execute");
			}, 2f);
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "关卡-获取球尺寸"))
		{
			TestGetMissionStartBall();
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "玩家等级"))
		{
			TestPlayerLevel();
		}

		GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "商店");

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "Test Ads Event"))
		{
			this.GSLogReportTests.TestAds();
		}

		GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "Show Ads");

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "设置-获取选项列表"))
		{
			this.eventDispatcher.Dispatch(ApplicationCmd.Setting_GetItemValuesReq);
		}
		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "设置-local-zhcn"))
		{
			// Every settings request carries a two-element object array: the setting type, then
			// its value.
			this.eventDispatcher.Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { SettingItemType.SettingLocale, Locale.SIMPLIFIED_CHINESE });
		}
		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "设置-local-en"))
		{
			this.eventDispatcher.Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { SettingItemType.SettingLocale, Locale.ENGLISH });
		}
		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "设置-sound"))
		{
			// Music and effect each get an independent random value from 0 to 1, cast to double
			// before dispatch.
			this.eventDispatcher.Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { SettingItemType.SoundMusic, (double)Random.Range(0f, 1f) });
			this.eventDispatcher.Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { SettingItemType.SoundEffect, (double)Random.Range(0f, 1f) });
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "I18n"))
		{
			var messageSource = StrangeIocUtils.GetInstance<MessageSourceAccessor>();
			string[] locales = new string[] { Locale.SIMPLIFIED_CHINESE, Locale.TRADITIONAL_CHINESE, Locale.ENGLISH };
			string[] messageids = new string[] { R.strings.common_collect, R.strings.common_collect_ad };

			// 2 message ids times 3 locales gives 6 log lines. The locale is set globally before
			// each lookup, and the last one set is ENGLISH.
			foreach (var messageid in messageids)
			{
				foreach (var locale in locales)
				{
					LocaleContextHolder.SetLocale(locale);
					var message = messageSource.GetMessage(messageid);
					Debug.Log(string.Format("[i18n] {0} -- {1} -- {2}", locale, messageid, message));
				}
			}
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "BeanUtils"))
		{
			Debug.Log("[TEST] BeanUtils");
		}

		if (GUI.Button(new Rect(x = x + xMove, y += yMove, width, height), "BeanUtils2"))
		{
			// The non-generic ToObject returns a JsonData tree, which CopyProperties maps onto the
			// new MissionDef.
			var json = JsonMapper.ToObject("{\"id\":1}");
			var missionDef = new MissionDef();
			BeanUtils.CopyProperties(json, missionDef, true);
			Debug.Log("[TEST] BeanUtils2" + missionDef);
		}

	}

	private void TestEnv()
	{
		string[] keys = { "app-name", "locale" };

		// The profiles are set before any lookup, so the Get and GetProperties calls below read
		// with "demo" and "debug" active.
		Env.ActiveProfiles = new string[] { "demo", "debug" };

		foreach (var key in keys)
		{
			Debug.LogFormat("[TEST] Env {0} = {1}", key, Env.Get(key));
		}

		ReYunProperties props = Env.GetProperties<ReYunProperties>();
		Debug.LogFormat("[TEST] properties {0}", props);
	}

	private void onAdRewared()
	{
		Debug.Log("[TEST] onAdRewared");
	}

	private void TestGetMissionStartBall()
	{
		int randomInt = Random.Range(1, 20);
	}

	private void TestPlayerLevel()
	{
		// -100 and 1000 probe lookups outside the usual range next to ordinary levels. Each result
		// goes on its own line, and all of them are logged once.
		int[] levels = { -100, 1, 10, 100, 1000 };
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < levels.Length; i++)
		{
			int level = levels[i];
			PlayerLevelDef playerLevelDef = gameDefManager.GetPlayerLevelDef(level);
			sb.Append(string.Format("\n\tlevel = {0}, levelDef = {1}", level, playerLevelDef));
		}
		Debug.Log(sb);
	}
}
