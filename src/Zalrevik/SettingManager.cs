using System.Collections.Generic;
using System.Globalization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Zalrevik.I18n;

namespace Zalrevik {
    /// <summary>
    /// Applies, keeps (PlayerPrefs) and reports the player's settings: the locale and the music and
    /// effect volumes (0..1, 1 until set).
    /// </summary>
    public class SettingManager {
        /// <summary>
        /// The answer to ApplicationCmd.Setting_GetItemValuesReq on the context dispatcher; its data
        /// is a Dictionary&lt;SettingItemType, object&gt; (locale string, volumes as double).
        /// </summary>
        public const string Setting_ItemValues = "Setting_ItemValues";

        private const string PrefLocale = "setting.locale";
        private const string PrefMusic = "setting.sound-music";
        private const string PrefEffect = "setting.sound-effect";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private double _musicVolume = 1;
        private double _effectVolume = 1;

        /// <summary>
        /// Applies the kept settings at launch. AudioManager may wake after the context starts, so
        /// the music volume waits one frame.
        /// </summary>
        [PostConstruct]
        public void Initialize() {
            if (PlayerPrefs.HasKey(PrefLocale)) {
                LocaleContextHolder.SetLocale(PlayerPrefs.GetString(PrefLocale));
            }
            _musicVolume = LoadVolume(PrefMusic);
            _effectVolume = LoadVolume(PrefEffect);
            AsyncTaskUtils.Invoke(ApplyMusicVolume, 0f);
        }

        public void SendSettingItems() {
            var items = new Dictionary<SettingItemType, object> {
                {SettingItemType.SettingLocale, LocaleContextHolder.GetLocale()},
                {SettingItemType.SoundMusic, _musicVolume},
                {SettingItemType.SoundEffect, _effectVolume}
            };
            Debug.Log("[Setting] item values " + ObjectUtils.NullSafeToString(items, true));
            dispatcher.Dispatch(Setting_ItemValues, items);
        }

        /// <summary>
        /// SettingLocale takes a Locale string and announces it with ApplicationCmd.Setting_LocaleChanged;
        /// SoundMusic and SoundEffect take a volume in 0..1. AudioManager plays effects at
        /// full volume and has no setting for them, so the effect volume is only kept.
        /// </summary>
        public void SetItemValue(SettingItemType itemType, object value) {
            switch (itemType) {
                case SettingItemType.SettingLocale:
                    LocaleContextHolder.SetLocale(ConvertUtils.ConvertTo<string>(value));
                    PlayerPrefs.SetString(PrefLocale, LocaleContextHolder.GetLocale());
                    dispatcher.Dispatch(ApplicationCmd.Setting_LocaleChanged, LocaleContextHolder.GetLocale());
                    break;
                case SettingItemType.SoundMusic:
                    _musicVolume = SaveVolume(PrefMusic, value);
                    ApplyMusicVolume();
                    break;
                case SettingItemType.SoundEffect:
                    _effectVolume = SaveVolume(PrefEffect, value);
                    break;
            }
        }

        private void ApplyMusicVolume() {
            AudioManager.Instance.bgmAudioSource.volume = (float) _musicVolume;
        }

        private static double LoadVolume(string key) {
            return PlayerPrefs.HasKey(key) ? ConvertUtils.ConvertTo<double>(PlayerPrefs.GetString(key)) : 1;
        }

        private static double SaveVolume(string key, object value) {
            var volume = ConvertUtils.ConvertTo<double>(value);
            PlayerPrefs.SetString(key, volume.ToString("R", CultureInfo.InvariantCulture));
            return volume;
        }
    }
}
