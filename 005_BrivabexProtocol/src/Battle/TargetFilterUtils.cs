/*
 * Helpers for choosing which characters a skill or item may act on. GetMask turns a role filter
 * into a collision-layer mask. FilterTarget checks one querier and target pair against team, role
 * and status flags.
 */
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 目标过滤：按阵营、角色和状态筛选技能或道具的目标角色。
    /// </summary>
    public static class TargetFilterUtils
    {
        /// <summary>
        /// 角色过滤对应的碰撞层掩码。
        /// </summary>
        public static int GetMask(TargetRoleFilter targetRoleFilter)
        {
            // Starts empty, so a filter with neither Cat nor Mouse set gives 0. With both set, the
            // two layer masks are OR-ed together.
            int mask = 0;
            if ((targetRoleFilter & TargetRoleFilter.Cat) != 0)
                mask |= CollisionLayerUtils.GetMask(CollisionLayer.Cat);
            if ((targetRoleFilter & TargetRoleFilter.Mouse) != 0)
                mask |= CollisionLayerUtils.GetMask(CollisionLayer.Mouse);
            return mask;
        }

        /// <summary>
        /// 目标是否满足过滤条件。Visible 要求目标对查询者可见（敌方藏身中则不可见），Ground 要求目标在地面。
        /// </summary>
        public static bool FilterTarget(Character querier, Character target, TargetTeamFilter targetTeamFilter, TargetRoleFilter targetRoleFilter, TargetStatusFilter targetStatusFilter)
        {
            if (querier == null || target == null)
                return false;

            bool isEnemy = false;
            // The relation is decided in a fixed order: self first, then friend, then enemy. A
            // pair that is none of these is always rejected, including any pair where either side
            // has no team.
            if (target == querier)
            {
                if ((targetTeamFilter & TargetTeamFilter.Self) == 0)
                    return false;
            }
            else if (querier.Team != null && target.Team != null && querier.Team.IsFriend(target.Team))
            {
                if ((targetTeamFilter & TargetTeamFilter.Friends) == 0)
                    return false;
            }
            else if (querier.Team != null && target.Team != null && querier.Team.IsEnemy(target.Team))
            {
                if ((targetTeamFilter & TargetTeamFilter.Enemies) == 0)
                    return false;
                isEnemy = true;
            }
            else
                return false;

            // Any role other than Cat counts as Mouse here.
            var role = target.Template.Role == CharacterRole.Cat ? TargetRoleFilter.Cat : TargetRoleFilter.Mouse;
            if ((targetRoleFilter & role) == 0)
                return false;

            // Hiding affects only enemies: a friend, or the querier itself, passes the Visible
            // flag even while hiding in grass or smoke.
            if ((targetStatusFilter & TargetStatusFilter.Visible) != 0 && isEnemy &&
                ((target.GrassHider != null && target.GrassHider.IsHiding) || (target.SmokeHider != null && target.SmokeHider.IsHiding)))
                return false;

            // The Ground test applies whatever the team relation is.
            if ((targetStatusFilter & TargetStatusFilter.Ground) != 0 && !target.Life.IsGround)
                return false;

            return true;
        }
    }
}
