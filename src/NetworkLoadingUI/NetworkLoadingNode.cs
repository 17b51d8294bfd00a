/*
 * Network wait overlay. Setting show makes it visible at once but switches its status page to
 * showAnimation only after a 0.5 second timer. Short waits therefore only ever show the
 * hideAnimation page.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;

namespace NetworkLoadingUI
{
    public class NetworkLoadingNode : GComponent
    {
        private float _delay = 0.5f;

        private bool _show;
        public bool show
        {
            get 
            {
                return this._show;
            }
            set
            {
                // Setting the same value again does nothing, so the timer is never scheduled
                // twice.
                if ( this._show == value )
                {
                    return;
                }
                // Turning off cancels a pending timer. Turning on resets the page to hideAnimation
                // and schedules one ShowAnimation call after _delay.
                if (this._show)
                {
                    Timers.inst.Remove(this.ShowAnimation);
                }
                else
                {
                    Timers.inst.Add(this._delay, 1, this.ShowAnimation);
                    this.HideAnimation();
                }
                this._show = value;
                this.visible = this._show;
            }
        }

        private void ShowAnimation(object param)
        {
            this.status.selectedPage = "showAnimation";
        }
        private void HideAnimation()
        {
            this.status.selectedPage = "hideAnimation";
        }


        public const string URL = "ui://q0j8thlf9s0s1";

        public Controller status;
        public GGraph background;
        public GMovieClip animation;

        public NetworkLoadingNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            this.Awake();
        }

        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
            // Cancels any pending ShowAnimation so it does not run on a disposed node.
            Timers.inst.Remove(this.ShowAnimation);
        }

        public static NetworkLoadingNode CreateInstance()
        {
            return (NetworkLoadingNode)UIPackage.CreateObject("NetworkLoadingUI", "NetworkLoadingNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.status = this.GetControllerAt(0);
            this.background = (GGraph)this.GetChildAt(0);
            this.animation = (GMovieClip)this.GetChildAt(1);
        }
    }
}
