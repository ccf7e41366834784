// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and navigation agent
// (UnityEngine.AI): the members the game's scripts call. The start presses buttons by name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        float fromAlpha = 1, toAlpha = 1, fadeStart, fadeTime;

        /// <summary>The alpha of a fade started by CrossFadeAlpha, at this moment of game time.</summary>
        public float alpha => fadeTime <= 0 ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, (Time.time - fadeStart) / fadeTime);

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeStart = Time.time;
            fadeTime = duration;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
