/*
 * A serializable UnityEvent that takes a UIEvent, so UIManager's listeners can be wired in the
 * Unity inspector.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class UIEventListener : UnityEvent<UIEvent>
    {
    
        public override string ToString()
        {
            return string.Format("[UIEventListener]");
        }
    }
}
