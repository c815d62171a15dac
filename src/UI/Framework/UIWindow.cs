/*
 * A base behaviour for UI windows that shows or hides its GameObject, either at once or by fading
 * a CanvasGroup's alpha along a curve. It also caches UIListener components found on named
 * children. Only one fade runs at a time. The listener cache is created in Start, so GetUIListener
 * relies on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Helper;
using UnityEngine;

namespace UI.Framework
{
    public class UIWindow : MonoBehaviour
    {
        [Header("动画速度")]
        public float speed = 1;
        [Header("显隐动画曲线")]
        public AnimationCurve visiableCurve;
        private CanvasGroup canvasGroup;
        protected CanvasGroup CanvasGroup
        {
            get
            {
                // Each access looks the CanvasGroup up again and adds one only when none exists.
                if (!TryGetComponent(out canvasGroup))
                {
                    canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }
                return canvasGroup;
            }
        }

        private Dictionary<string, UIListener> uiListenerDic;
        protected virtual void Start()
        {
            uiListenerDic = new Dictionary<string, UIListener>();
        }

        private Coroutine fadeCoroutine;
        public void SetVisiableFade(bool visiable, float dealy = 0, System.Action doneAction = null)
        {
            // A call made during a fade stops that fade and snaps to the newly requested state,
            // invoking only the new doneAction; the stopped fade's callback is never run.
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
                SetVisiable(visiable);
                doneAction?.Invoke();
                fadeCoroutine = null;
                return;
            }
            // A hidden window is inactive and could run no coroutine, so it is switched on first.
            if (visiable) gameObject.SetActive(true);
            fadeCoroutine = StartCoroutine(VisiableFade(visiable, dealy, doneAction));
        }

        IEnumerator VisiableFade(bool visiable, float dealy = 0, System.Action doneAction = null)
        {
            if (dealy > 0)
            {
                yield return new WaitForSeconds(dealy);
            }
            float deltaSpeed = speed * (visiable ? 1 : -1);
            //根据参数判断当前是否隐藏
            float start = visiable ? 0 : 1;
            // i runs up from 0 or down from 1 until it leaves [0,1]; with speed 2 at 60 fps each
            // step is about 0.033, so the fade lasts about half a second.
            for (float i = start; i <= 1 && i >= 0; i += Time.deltaTime * deltaSpeed)
            {
                CanvasGroup.alpha = visiableCurve.Evaluate(i);
                //每帧的时间间隔
                yield return null;
            }
            SetVisiable(visiable);
            doneAction?.Invoke();
            fadeCoroutine = null;

        }

        public void SetVisiable(bool visiable)
        {
            CanvasGroup.alpha = visiable ? 1 : 0;
            // Reads the field directly, which the getter on the line above has just filled.
            canvasGroup.blocksRaycasts = visiable;
            gameObject.SetActive(visiable);
        }

        public UIListener GetUIListener(string name)
        {
            if (!uiListenerDic.TryGetValue(name, out UIListener uiListener))
            {
                Transform child = TransformHelper.FindChildByName(transform, name);
                //创建新的Listener组件
                if (!child.TryGetComponent(out uiListener))
                {
                    uiListener = child.gameObject.AddComponent<UIListener>();
                }
                // Caching by name lets later calls skip the child search.
                uiListenerDic[name] = uiListener;
            }
            return uiListener;
        }

    }
}
