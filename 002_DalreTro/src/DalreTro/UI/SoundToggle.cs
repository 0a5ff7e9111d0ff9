/*
 * Toggle handler that sends a MusicActionEvent or SoundActionEvent, chosen by isMusic, with the
 * new state, then asks UIManager to refresh its UI with ScreenInfo.GetSoundToggleInfo.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using com.zalrenix.dalretro.util;

    public class SoundToggle : MonoBehaviour
    {
        public bool isMusic;

        public void OnValueChanged(bool enable)
        {
            GetComponentInParent<UIRoot>().invokeEventListener(isMusic ? (UIEvent)new MusicActionEvent(enable) : new SoundActionEvent(enable));
            UIManager.Instance.updateUI(ScreenInfo.GetSoundToggleInfo);
        }
    }
}
