/*
 * Plays a battle in the intro and moves the camera through it. Create builds the director and
 * Initialize stores the config and simulator, so Initialize runs before Start reads the scene. In
 * Start, a main coroutine steps the simulator each frame until the time runs out or the game is
 * over. A second coroutine keeps looping to pick zoom targets from the configured events. m_event
 * and m_target are the state shared between that loop, ZoomIn/ZoomOut and TargetPos. LateUpdate
 * eases the camera toward TargetPos every frame.
 */
using System;
using System.Collections;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using DG.Tweening;
using UnityEngine;
using BattleScene = Brivabex.Protocol.Battle.BattleScene;
using Time = UnityEngine.Time;
using Transform = UnityEngine.Transform;


namespace Brivabex.Storyboards
{
    class StoryboardBattleDirector : App.CoroutineDirector
    {
        /// <summary>
        /// Serialized ZoomEvent entries store this type as its number, so renumbering the values
        /// would change existing data.
        /// </summary>
        enum ZoomEventType
        {
            TransportEnergyPotion = 1,
            PickUpCheese = 2,
            ChaseMouse = 3,
            TransportCheese = 4,
        }

        [Serializable]
        class ZoomEvent
        {
            public ZoomEventType Type = ZoomEventType.TransportEnergyPotion;
            /// <summary>
            /// A lower value wins. An event can only take over from the current one if its Priority
            /// is strictly smaller.
            /// </summary>
            public uint Priority = 0;
            /// <summary>
            /// Distance in simulation units between the character and its objective, under which
            /// the event fires.
            /// </summary>
            public float TriggerDistance = 1;

            public override string ToString()
            {
                return String.Format("{0}({1})", Type, Priority);
            }
        }

        [SerializeField]
        private float m_zoomInSize = 3;

        [SerializeField]
        private float m_zoomInTime = 1;

        [SerializeField]
        private float m_zoomOutSize = 5;

        [SerializeField]
        private float m_zoomOutTime = 1;

        /// <summary>
        /// Each frame the camera covers smoothDeltaTime times this factor of the remaining gap. At
        /// 60 fps with factor 2, that is about 0.033 of the gap per frame.
        /// </summary>
        [SerializeField]
        private float m_zoomLerpFactor = 2;

        [SerializeField]
        private float m_checkZoomTargetInterval = 0.5f;

        [SerializeField]
        private float m_fadeOutTime = 4;

        [SerializeField]
        private ZoomEvent[] m_zoomEvents;

        private StoryboardRootDirector.Battle m_config;
        private StandaloneSimulator m_simulator;
        private BattleScene m_scene;
        private Battle.ScenePawn m_scenePawn;
        private Vector3 m_initialPos;
        private Vector3 m_lastPos;
        private WaitForSeconds m_waitForZoomIn;
        private WaitForSeconds m_waitForZoomOut;
        private WaitForSeconds m_waitForCheckZoomTarget;

        /// <summary>
        /// The current zoom event and its character. Both are null while zoomed out.
        /// </summary>
        private ZoomEvent m_event;
        private Character m_target;

        public static StoryboardBattleDirector Create(StoryboardRootDirector.Battle config, StandaloneSimulator simulator)
        {
            var director = App.GameDirector.Create<StoryboardBattleDirector>();
            director.Initialize(config, simulator);
            return director;
        }

        private void Initialize(StoryboardRootDirector.Battle config, StandaloneSimulator simulator)
        {
            m_config = config;
            m_simulator = simulator;
            m_scene = (BattleScene)simulator.Scene;
            // The waits are built from the serialized times at this point, so later changes to
            // those fields do not affect them.
            m_waitForZoomIn = new WaitForSeconds(m_zoomInTime);
            m_waitForZoomOut = new WaitForSeconds(m_zoomOutTime);
            m_waitForCheckZoomTarget = new WaitForSeconds(m_checkZoomTargetInterval);
        }

        private void Start()
        {
            // Turned back on in OnDispose.
            App.GameApp.Instance.DefaultCameraColorClearEnabled = false;

            m_scenePawn = (Battle.ScenePawn)m_scene.Context;
            // The starting position sets the zoomed-out spot and gives the z that TargetPos keeps.
            m_initialPos = m_lastPos = m_scenePawn.CameraPawn.transform.localPosition;

            CreateMainCoroutine(CoMain());
            StartCoroutine(CoCameraControl());
        }

        protected override void OnDispose()
        {
            App.GameApp.Instance.DefaultCameraColorClearEnabled = true;
            base.OnDispose();
        }

        private void LateUpdate()
        {
            // Exponential easing: m_lastPos carries the eased position between frames, and
            // ZoomIn/ZoomOut set it directly when they snap the camera.
            m_scenePawn.CameraPawn.transform.position = m_lastPos = Vector3.Lerp(m_lastPos, TargetPos, Time.smoothDeltaTime * m_zoomLerpFactor);
        }


        IEnumerator CoMain()
        {
            bool fadeout = false;

            while (RemainingTime > 0 && !m_scene.GameManager.ProcessController.IsGameOver)
            {
                // Seconds are converted to whole milliseconds for the simulator: 0.0167 s becomes
                // 17.
                uint deltaTime = (uint)Mathf.RoundToInt(Time.deltaTime * 1000);
                m_simulator.Simulate(deltaTime);

                // The mask is shown only once, the first frame the remaining time falls below the
                // fade-out time, for example 3.98 s left with a fade-out time of 4.
                if (!fadeout && RemainingTime < m_fadeOutTime)
                {
                    UI.ScreenMask.Show();
                    fadeout = true;
                }

                yield return null;
            }
        }

        private IEnumerator CoCameraControl()
        {
            while (true)
            {
                ZoomEvent zoomEvent;
                Character target;
                // A new, higher-priority target is checked first, so it can interrupt a zoom that
                // is still valid.
                if (FindNewZoomTarget(out zoomEvent, out target))
                {
                    yield return ZoomIn(zoomEvent, target);
                }
                else if (CheckZoomEvent(m_event, m_target))
                {
                    yield return m_waitForCheckZoomTarget;
                }
                else
                {
                    // The current event no longer holds, so the camera returns to the wide view.
                    yield return ZoomOut();
                }
            }
        }

        /// <summary>
        /// The first match wins, scanning characters in scene order and events in array order. The
        /// current target is skipped, so a new event cannot switch to the same character.
        /// </summary>
        private bool FindNewZoomTarget(out ZoomEvent zoomEvent, out Character target)
        {
            zoomEvent = null;
            target = null;

            foreach (var character in m_scene.Characters)
            {
                if (character == m_target)
                {
                    continue;
                }

                foreach (var e in m_zoomEvents)
                {
                    if (CompareZoomEventPriority(e) && CheckZoomEvent(e, character))
                    {
                        zoomEvent = e;
                        target = character;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// With no current event, any event qualifies. For example, with current Priority 2, a
        /// candidate with 1 passes and one with 2 does not.
        /// </summary>
        private bool CompareZoomEventPriority(ZoomEvent otherEvent)
        {
            if (m_event == null)
            {
                return true;
            }

            return m_event.Priority > otherEvent.Priority;
        }

        private bool CheckZoomEvent(ZoomEvent zoomEvent, Character target)
        {
            // A null event counts as satisfied; CoCameraControl relies on this to stay idle while
            // zoomed out.
            if (zoomEvent == null)
            {
                return true;
            }

            switch (zoomEvent.Type)
            {
                case ZoomEventType.TransportEnergyPotion:
                    return CheckZoomEvent_TransportEnergyPotion(zoomEvent, target);

                case ZoomEventType.PickUpCheese:
                    return CheckZoomEvent_PickUpCheese(zoomEvent, target);

                case ZoomEventType.ChaseMouse:
                    return CheckZoomEvent_ChaseMouse(zoomEvent, target);

                case ZoomEventType.TransportCheese:
                    return CheckZoomEvent_TransportCheese(zoomEvent, target);
            }

            // Only reached for a type number outside the four defined values.
            throw new NotSupportedException(zoomEvent.Type.ToString());
        }

        private bool CheckZoomEvent_TransportEnergyPotion(ZoomEvent zoomEvent, Character character)
        {
            if (character.Mouse == null || character.Life.IsDead)
            {
                return false;
            }

            var target = character.AI.GetTransportingCheeseLamp();

            if (target == null)
            {
                return false;
            }

            var distance = CalculateDistance(character, target.Transform);
            return distance < zoomEvent.TriggerDistance;
        }

        private bool CheckZoomEvent_ChaseMouse(ZoomEvent zoomEvent, Character character)
        {
            // Unlike the mouse checks, a cat is not checked for being dead here.
            if (character.Cat == null)
            {
                return false;
            }

            var target = character.AI.GetChasingMouse();

            if (target == null)
            {
                return false;
            }

            var distance = CalculateDistance(character, target.Transform);
            return distance < zoomEvent.TriggerDistance;
        }


        private bool CheckZoomEvent_PickUpCheese(ZoomEvent zoomEvent, Character character)
        {
            if (character.Mouse == null || character.Life.IsDead)
            {
                return false;
            }

            var target = character.AI.GetPickingCheese();
            if (target == null)
            {
                return false;
            }

            var distance = CalculateDistance(character, target.Transform);
            return distance < zoomEvent.TriggerDistance;
        }

        private bool CheckZoomEvent_TransportCheese(ZoomEvent zoomEvent, Character character)
        {
            if (character.Mouse == null || character.Life.IsDead)
            {
                return false;
            }

            var storageSpot = character.AI.GetTransportingCheeseStorageSpot();
            if (storageSpot == null)
            {
                return false;
            }

            var distance = CalculateDistance(character, storageSpot.Transform);
            return distance < zoomEvent.TriggerDistance;
        }

        private float CalculateDistance(Character character, Protocol.Battle.Transform transform)
        {
            // Uses the 2D positions from the simulation, not the Unity transforms.
            return Vector2D.Distance(character.Transform.Position, transform.Position);
        }

        private IEnumerator ZoomIn(ZoomEvent zoomEvent, Character character, bool immediate = false)
        {
            // Switching targets first zooms out, passing the same immediate flag, and waits the
            // zoom-out time before zooming in.
            if (m_target != null)
            {
                yield return ZoomOut(immediate, true);
            }

            m_event = zoomEvent;
            m_target = character;

            // Immediate mode snaps both size and position. Otherwise DOOrthoSize tweens only the
            // size, while LateUpdate eases the position.
            if (immediate)
            {
                Camera.orthographicSize = m_zoomInSize;
                m_scenePawn.CameraPawn.transform.position = m_lastPos = TargetPos;
            }
            else
            {
                Camera.DOOrthoSize(m_zoomInSize, m_zoomInTime);
            }
            // The wait runs even in immediate mode, so the loop in CoCameraControl pauses for the
            // zoom-in time either way.
            yield return m_waitForZoomIn;
        }

        private IEnumerator ZoomOut(bool immediate = false, bool hasTarget = false)
        {
            // Clearing the target makes TargetPos return the starting position.
            m_event = null;
            m_target = null;

            if (immediate)
            {
                Camera.orthographicSize = m_zoomOutSize;
                m_scenePawn.CameraPawn.transform.position = m_lastPos = TargetPos;
            }
            else
            {
                Camera.DOOrthoSize(m_zoomOutSize, m_zoomOutTime);
            }
            yield return m_waitForZoomOut;
        }

        private Camera Camera
        {
            get { return m_scenePawn.CameraPawn.Camera; }
        }

        private Vector3 TargetPos
        {
            get
            {
                if (m_target != null)
                {
                    // x and y come from the simulation position; z stays at the camera's starting
                    // depth.
                    return new Vector3(m_target.Transform.Position.X, m_target.Transform.Position.Y, m_initialPos.z);
                }

                return m_initialPos;
            }
        }


        private float RemainingTime
        {
            // Values are in milliseconds, divided by 1000 to give seconds and clamped at 0. For
            // example, a skip of 5000 plus a play of 20000, minus a simulator time of 21000, gives
            // 4 s.
            get { return Mathf.Max(0, ((float)m_config.SkipDuration + (float)m_config.PlayDuration - (float)m_simulator.Time) / 1000.0f); }
        }

        public void Skip()
        {
            // Once inside the fade-out window, a skip does nothing, since the main loop is already
            // fading out.
            if (RemainingTime >= m_fadeOutTime)
            {
                CreateCoroutine(CoSkip());
            }
        }

        private IEnumerator CoSkip()
        {
            // Waits the fade-out time before End, so the skip lasts as long as a normal fade-out.
            yield return new WaitForSeconds(m_fadeOutTime);
            End();
        }
    }
}
