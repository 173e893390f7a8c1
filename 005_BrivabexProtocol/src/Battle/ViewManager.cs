/*
 * Keeps a short, time-stamped history of positions for every cat and mouse on the server, so the
 * distance between two transforms can be looked up at an earlier time. OnLateUpdate samples
 * positions every PositionRouteSavingInterval into a per-transform list trimmed by
 * PositionRouteExpireTime. QueryDistance picks, for each transform, the sample whose slot holds
 * the requested time.
 */
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle {
    internal struct PositionRouteSnapshot {
        public readonly Vector2D Position;
        public readonly uint Time;

        public PositionRouteSnapshot(Vector2D position, uint time) {
            Position = position;
            Time = time;
        }
    }
    
    public sealed class ViewManager : BattleComponent {
        private readonly Dictionary<Transform, List<PositionRouteSnapshot>> m_transformRoutes
            = new Dictionary<Transform, List<PositionRouteSnapshot>>();

        private uint m_nextSavingTime;
        
        protected override void OnInitialize() {
            base.OnInitialize();
            
            if (IsServer) {
                m_nextSavingTime = Simulator.Time;
            }

            IsLateUpdateEnabled = true;
        }

        protected override void OnLateUpdate() {
            base.OnLateUpdate();

            if (IsServer) {
                // The next sample time moves on by the interval, not to the current time. After a
                // long frame, samples are therefore taken on consecutive updates until it catches
                // up.
                if (m_nextSavingTime <= Simulator.Time) {
                    for (int i = 0; i < Scene.Cats.Count; i++) {
                        SavingRoute(Scene.Cats[i]);
                    }
                    for (int i = 0; i < Scene.Mice.Count; i++) {
                        SavingRoute(Scene.Mice[i]);
                    }
                    
                    m_nextSavingTime += DataConfig.Battle.PositionRouteSavingInterval;
                }
            }
        }

        private void SavingRoute(CharacterRoleComponent characterRole) {
            var r = CreateOrFindPositionRoutes(characterRole.Transform);
            r.Add(new PositionRouteSnapshot(characterRole.Transform.Position, Simulator.Time));
            // At most one oldest sample is dropped per save, once the newest and oldest are more
            // than PositionRouteExpireTime apart.
            if (r[r.Count - 1].Time - r[0].Time > DataConfig.Battle.PositionRouteExpireTime)
                r.RemoveAt(0);
        }

        private List<PositionRouteSnapshot> CreateOrFindPositionRoutes(Transform transform) {
            if (!m_transformRoutes.TryGetValue(transform, out var routes)) {
                routes = new List<PositionRouteSnapshot>();
                m_transformRoutes.Add(transform, routes);
            }
            return routes;
        }

        private PositionRouteSnapshot FindPositionRoute(List<PositionRouteSnapshot> routes, uint time) {
            // Assumes samples are evenly spaced by the saving interval. Example: first sample at
            // 1000, interval 100 and time 1350 give 350/100 floored to 3. A time before the first
            // sample gives a negative index, clamped to 0, and one past the last is clamped to the
            // last.
            var j = (int) System.Math.Floor((double) ((long) time - routes[0].Time) / DataConfig.Battle.PositionRouteSavingInterval);
            return routes[MathUtils.Clamp(j, 0, routes.Count - 1)];
        }
        
        internal float? QueryDistance(Transform a, Transform b, uint time) {
            // An unknown transform gets an empty list registered here, and an empty history on
            // either side yields null.
            var routesA = CreateOrFindPositionRoutes(a);
            var routesB = CreateOrFindPositionRoutes(b);
            if (routesA.Count == 0 || routesB.Count == 0)
                return null;

            var routeA = FindPositionRoute(routesA, time);
            var routeB = FindPositionRoute(routesB, time);

            return (routeA.Position - routeB.Position).Length();
        }
    }
}
