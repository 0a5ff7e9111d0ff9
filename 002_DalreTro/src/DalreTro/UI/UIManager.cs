/*
 * A central UIRoot that routes UIInfo objects to UI components by Id and forwards every UIEvent to
 * one UnityEvent. Awake registers every descendant UIComponent, and showUI, updateUI and hideUI
 * look up each info's Id in uiMap. Alert dialogs are not registered in advance: showUI builds one
 * from UIZone's prefab, registers it under its Id, and shows it now or after a delay. hideUI later
 * drops it from the map. After each addition or removal, the shared background is switched on only
 * while some dialog is visible.
 */
namespace DalreTro.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using System.Collections;

    [RequireComponent(typeof(UIZone))]
    public class UIManager : MonoBehaviour, UIRoot
    {
        /// <summary>
        /// Maps an Id to its component. A dialog added through addDialog stays here only until
        /// removeDialog drops it.
        /// </summary>
        IDictionary<string, UIComponent> uiMap = new Dictionary<string, UIComponent>();
        public UIEventListener eventListener;

        private UIZone uiZone;
        /// <summary>
        /// Set in Awake; the Awake of a later UIManager replaces it.
        /// </summary>
        public static UIManager Instance;
        void Awake()
        {
            Instance = this;
            uiZone = GetComponent<UIZone>();
            registerUIComponent(this.transform);
        }

        /// <summary>
        /// Walks the whole subtree depth first. Components with a null or empty Id are skipped, and
        /// a later component with the same Id replaces an earlier one.
        /// </summary>
        void registerUIComponent(Transform parent)
        {
            foreach (Transform child in parent)
            {
                UIComponent comp = child.GetComponent<UIComponent>();
                if (comp != null && !string.IsNullOrEmpty(comp.Id))
                {
                    uiMap[comp.Id] = comp;
                }
                if (child.childCount > 0)
                {
                    registerUIComponent(child);
                }
            }
        }

        #region UIRoot Members

        /// <summary>
        /// Every UIEvent from every screen passes through this single UnityEvent.
        /// </summary>
        public void invokeEventListener(UIEvent uiEvent)
        {
            eventListener.Invoke(uiEvent);
        }

        /// <summary>
        /// Ids missing from the map are only logged; the rest are updated in argument order.
        /// </summary>
        public void updateUI(params UIInfo[] uiInfo)
        {
            foreach (UIInfo info in uiInfo)
            {
                if (uiMap.ContainsKey(info.Id))
                {
                    uiMap[info.Id].updateUI(info);
                }
                else
                {
                    Debug.LogWarning("Unkown ui component ID : " + info.Id);
                }
            }
        }
        

        public void showUI(params UIInfo[] uiInfo)
        {
            foreach (UIInfo info in uiInfo)
            {
                if (uiMap.ContainsKey(info.Id))
                {
                    UIComponent uiComponent = uiMap[info.Id];
                    uiComponent.showUI(info);
                }
                else if (info is AlertDialogInfo)
                {
                    // Only an AlertDialogInfo whose Id is not yet registered reaches this branch,
                    // and it gets a fresh instance of the alert prefab.
                    RectTransform dialog = Instantiate(uiZone.alertDialogPrefab);
                    if (dialog)
                    {
                        AlertDialogInfo dialogInfo = (AlertDialogInfo)info;
                        // The dialog is kept inactive while it is parented and filled, so it
                        // cannot appear before showUI.
                        dialog.gameObject.SetActive(false);
                        // NonInteractable dialogs go on their own canvas. Every other type,
                        // including None, goes on the interactable canvas.
                        if (dialogInfo.type == DialogType.NonInteractable)
                        {
                            dialog.SetParent(uiZone.nonInteractableCanvas.transform, false);
                            
                        }
                        else
                        {
                            dialog.SetParent(uiZone.interactableCanvas.transform, false);
                        }
                        DialogComponent uiComponent = dialog.GetComponent<DialogComponent>();
                        uiComponent.updateUI(info);
                        // The dialog is registered before it is shown, so a delayed show can check
                        // that it is still wanted.
                        addDialog(info.Id, uiComponent);

                        // A positive delayTime waits that many seconds through showDelayed; zero
                        // or less shows the dialog at once.
                        if (dialogInfo.delayTime > 0)
                        {
                            StartCoroutine(showDelayed(uiComponent, info, dialogInfo.delayTime));
                        }
                        else
                        {
                            uiComponent.showUI(info);
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("Unkown ui component ID : " + info.Id);
                }
            }
        }

        /// <summary>
        /// If hideUI removes the Id during the wait, the dialog is never shown.
        /// </summary>
        IEnumerator showDelayed(DialogComponent uiComponent, UIInfo info, float time)
        {
            yield return new WaitForSeconds(time);

            if (uiMap.ContainsKey(info.Id))
            {
                uiComponent.showUI(info);
            }
        }

        public void addDialog(string id, DialogComponent dialog)
        {
            uiMap.Add(id, dialog);
            // Recomputed after each change. A dialog added while still inactive does not count
            // yet.
            uiZone.background.gameObject.SetActive(getActiveDialogCount() > 0);
        }



        public void hideUI(params UIInfo[] uiInfo)
        {
            foreach (UIInfo info in uiInfo)
            {
                if (uiMap.ContainsKey(info.Id))
                {
                    UIComponent uiComponent = uiMap[info.Id];
                    uiComponent.hideUI(info);
                    if (uiComponent is DialogComponent)
                    {
                        // Dialogs with these Ids stay in the map after hiding, so they can be
                        // shown again. Every other dialog, including one registered in Awake, is
                        // removed, and showUI cannot find it until it is added again.
                        if (info.Id == "watch vedio")
                            continue;
                        else if (info.Id == "insufficient chips")
                            continue;
                        else if (info.Id == "purchase successful")
                            continue;
                        else if (info.Id == "chips purchased")
                            continue;
                           else if (info.Id == "facebook bonus")
                            continue;
                        else if (info.Id == "stakes_dialog")
                            continue;

                        removeDialog(info.Id);
                    }
                    continue;
                }
                else
                {
                    Debug.LogWarning("Unkown ui component ID : " + info.Id);
                }
            }
        }
        

        public void removeDialog(string id)
        {

            uiMap.Remove(id);
            uiZone.background.gameObject.SetActive(getActiveDialogCount() > 0);
        }


        /// <summary>
        /// Hiding runs first. When both infos use the same alert Id, the old dialog is removed
        /// before showUI builds a new one.
        /// </summary>
        public void toggleUI(UIInfo hideInfo, UIInfo showInfo)
        {
            hideUI(hideInfo);
            showUI(showInfo);
            
        }

        #endregion

        /// <summary>
        /// Returns as soon as it finds one visible dialog, so the result is only ever 0 or 1.
        /// Callers only test it against zero.
        /// </summary>
        private int getActiveDialogCount()
        {
            int count = 0;
            foreach (UIComponent component in uiMap.Values)
            {
                if (component is DialogComponent && ((DialogComponent) component).IsVisible)
                {
                    return ++count;
                }
            }
            return count;
        }
    }
}
