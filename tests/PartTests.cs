/*
 * Tests single components outside the full game flow: the ad manager, camera drag and zoom,
 * effects, the home object cache and some scroll-snap sample scripts. Each test starts the menu
 * with Play.Menu() for a running engine, then calls beans or components directly, feeds input
 * through Engine and advances time with waits. Private fields are read or set by reflection where
 * a component offers no other way in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AnyThinkAds.Api;
using DanielLochner.Assets.SimpleScrollSnap;
using Exp.Domain;
using Exp.Logic;
using Exp.Render;
using Game.Logic;
using Game.Render;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PartTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw NullReferenceException.
        /// </summary>
        private static object F(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Invariant formatting keeps the '.' decimal separator in the wait command whatever the
        /// locale.
        /// </summary>
        private static void Wait(Play play, float s) => play.Do(FormattableString.Invariant($"wait {s}"));

        [Fact]
        public void AdManagerTurnsSdkAnswersIntoEvents()
        {
            Play play = Play.Menu();
            List<string> got = new List<string>();
            foreach (string type in new[] { ExpGameEvent.AD_SHOW, ExpGameEvent.AD_REWARD, ExpGameEvent.AD_CLOSE })
            {
                // Each event is recorded as its type followed by its data, e.g. ad_close with True
                // gives ad_closeTrue.
                BeanFactory.GetBean<GameEventManager>().AddListener(type, e => got.Add(e.Type + e.Data));
            }
            BeanFactory.GetBean<AdManager>().ShowAd();
            Assert.Contains("AnyThink: setChannel channel=" + Game.Domain.Channel.GetChannel(), play.Log);
            Assert.Contains("AnyThink: initSDK appId=YOUR_APP_ID appKey=YOUR_APP_KEY", play.Log);
            Assert.Contains("AnyThink: loadVideoAd placement=YOUR_PLACEMENT_ID", play.Log);
            // The SDK's listener is taken by reflection so the test can play the SDK's answers
            // itself: loaded, reward and closed.
            ATRewardedVideoListener listener = (ATRewardedVideoListener)F(ATRewardedVideo.Instance, "listener");
            listener.onRewardedVideoAdLoaded("p");
            listener.onReward("p", null);
            listener.onRewardedVideoAdPlayClosed("p", false, null);
            play.Do("wait 0.05");
            Assert.Contains("AnyThink: showAd placement=p", play.Log);
            // The list starts with a close carrying True, then show, reward and a close carrying
            // False; the loaded answer makes the manager call showAd for that placement.
            Assert.Equal(new[] { "ad_closeTrue", "ad_show", "ad_reward", "ad_closeFalse" }, got);
        }

        [Fact]
        public void ScreenDragAndZoomMoveTheCamera()
        {
            Play play = Play.Menu();
            BeanFactory.GetBean<ScreenDrag>();
            BeanFactory.GetBean<ScreenZoom>();
            Transform cam = Camera.main.transform;
            Vector3 start = cam.localPosition;
            // Pointer down at (100,100), drag to (190,280), release: a delta of (90,180) moves the
            // camera the other way by delta × 0.4 × 50 / 900, so -2 in x and -4 in z.
            Engine.Pointer(true, new Vector3(100, 100, 0));
            play.Do("wait 0.05");
            Engine.Pointer(true, new Vector3(190, 280, 0));
            play.Do("wait 0.05");
            Engine.Pointer(false, new Vector3(190, 280, 0));
            play.Do("wait 0.05");
            Assert.Equal(start.x - 90 * 0.4f * 50 / 900, cam.localPosition.x, 3);
            Assert.Equal(start.z - 180 * 0.4f * 50 / 900, cam.localPosition.z, 3);
            float[] ys = new float[3];
            // Scrolls of 5, -1 and -5 leave the camera at heights 36, 26 and 10.
            float[] scrolls = { 5, -1, -5 };
            for (int i = 0; i < 3; i++)
            {
                Engine.Scroll(scrolls[i]);
                play.Do("wait 0.05");
                ys[i] = cam.localPosition.y;
            }
            Assert.Equal(new float[] { 36, 26, 10 }, ys);
        }

        [Fact]
        public void EffectsArePlacedAndRemoved()
        {
            Play play = Play.Menu();
            GameObject prefab = new GameObject("Fx");
            prefab.AddComponent<ParticleSystem>();
            Engine.Prefab("Fx", prefab);
            EffectSupport effects = BeanFactory.GetBean<EffectSupport>();
            // The particle is placed at the given point under Effects and removed after its 0.5 s
            // lifetime: still present at 0.4 s, gone by 0.6 s.
            effects.AddParticle(new Vector3(1, 2, 0), "Fx", 0.5f);
            Assert.Equal(new Vector3(1, 2, 0), GameObject.Find("/Effects/Particle_Fx").transform.position);
            Wait(play, 0.4f);
            Assert.NotNull(GameObject.Find("/Effects/Particle_Fx"));
            Wait(play, 0.2f);
            Assert.Null(GameObject.Find("/Effects/Particle_Fx"));

            AudioClip clip = Resources.Load<AudioClip>("Audio/Right");
            // A plain AddSound plays once through the SFX mixer group and is removed shortly after
            // the clip ends, while the Notice call with -1 is still playing after twice the clip
            // length.
            AudioSource once = effects.AddSound(clip).GetComponent<AudioSource>();
            effects.AddSound(Resources.Load<AudioClip>("Audio/Notice"), null, 1, -1);
            Assert.Equal("SFX", once.outputAudioMixerGroup.name);
            Wait(play, clip.length - 0.1f);
            Assert.Contains("Effects/Audio_Right: audio one-shot", play.Do("look"));
            Wait(play, 0.2f);
            Assert.Null(GameObject.Find("/Effects/Audio_Right"));
            Wait(play, clip.length * 2);
            Assert.Contains("Effects/Audio_Notice: audio Notice", play.Do("look"));
        }

        [Fact]
        public void AgentObjectsAreCachedForTheNextAgent()
        {
            Play play = Play.Menu();
            HomeManager homes = BeanFactory.GetBean<HomeManager>();
            Home home = homes.GetAgents()[0];
            Transform obj = home.GetAttr<Transform>("agentObj");
            // With caching on, removing a home deactivates its object and keeps it; the next home
            // added reuses it, reactivated and renamed to the new ID.
            homes.RemoveAgent(home);
            play.Do("wait 0.05");
            Assert.False(obj == null);
            Assert.False(obj.gameObject.activeSelf);
            Home next = new Home();
            homes.AddAgent(next);
            play.Do("wait 0.05");
            Assert.Same(obj, next.GetAttr<Transform>("agentObj"));
            Assert.True(obj.gameObject.activeSelf);
            Assert.Equal(next.ID, obj.name);
            // With caching off, removal destroys the object, which Unity's overloaded == then
            // reports as null.
            BeanFactory.GetBean<HomeRenderer>().SetCacheEnabled(false);
            homes.RemoveAgent(next);
            play.Do("wait 0.05");
            Assert.True(obj == null);
            // A model taller than wide is lifted by half its own scaled height.
            GameObject prefab = BeanFactory.GetBean<PrefabFactory>().GetPrefab("Prefabs/Home");
            // The 100×200 px sprite is 2 units tall at Sprite.Create's default 100 px per unit, so
            // half its scaled height equals localScale.y.
            prefab.transform.Find("Model").GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 200), new Rect(0, 0, 100, 200), new Vector2(0.5f, 0.5f));
            Home tall = new Home();
            homes.AddAgent(tall);
            play.Do("wait 0.05");
            Transform model = tall.GetAttr<Transform>("agentObj").Find("Model");
            Assert.Equal(model.localScale.y, model.localPosition.y, 3);
        }

        [Fact]
        public void ScrollSnapSamplesWork()
        {
            Play play = Play.Menu();
            GameObject panel = new GameObject("Panel");
            Animator animator = panel.AddComponent<Animator>();
            ExpandInformation expand = panel.AddComponent<ExpandInformation>();
            // Expand flips the animator's expanded flag on each call.
            expand.Expand();
            Assert.True(animator.GetBool("expanded"));
            expand.Expand();
            Assert.False(animator.GetBool("expanded"));

            Toggle toggle = new GameObject("File").AddComponent<Toggle>();
            GameObject label = new GameObject("Label");
            label.transform.parent = toggle.transform;
            Text text = label.AddComponent<Text>();
            label.AddComponent<FileSelected>();
            // The label turns white while its toggle is on and black while it is off.
            toggle.isOn = true;
            play.Do("wait 0.05");
            Assert.Equal(Color.white, text.color);
            toggle.isOn = false;
            play.Do("wait 0.05");
            Assert.Equal(Color.black, text.color);

            Rotator rotator = new GameObject("Spin").AddComponent<Rotator>();
            // At 90 degrees per second, one second turns the x axis to (0,0,-1), a quarter turn
            // about y.
            typeof(Rotator).GetField("rotationSpeed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rotator, 90f);
            play.Do("wait 1");
            Vector3 turned = rotator.transform.localRotation * new Vector3(1, 0, 0);
            Assert.Equal(0, turned.x, 2);
            Assert.Equal(-1, turned.z, 2);

            SlotMachine machine = new GameObject("Slots").AddComponent<SlotMachine>();
            SimpleScrollSnap[] reels = { machine.gameObject.AddComponent<SimpleScrollSnap>(), new GameObject("Reel").AddComponent<SimpleScrollSnap>() };
            typeof(SlotMachine).GetField("slots", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(machine, reels);
            // OnSpin gives every reel a vertical velocity between 2500 and 9999 and no horizontal
            // one.
            machine.OnSpin();
            foreach (SimpleScrollSnap reel in reels)
            {
                Assert.Equal(0, reel.Velocity.x);
                Assert.InRange(reel.Velocity.y, 2500, 9999);
            }
        }
    }
}
