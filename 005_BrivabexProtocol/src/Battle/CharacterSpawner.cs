/*
 * Picks where characters appear in a battle scene. The static selectors filter the scene's
 * spawners by owning team, then keep the one whose nearest threat is farthest away.
 * SelectRandomPosition then samples points around a spawner until one fits inside the scene
 * without overlapping occupied colliders. On clients only, collider enter and exit events keep a
 * set of the character IDs inside the spawner's collider and raise OnCharacterEntered and
 * OnCharacterLeft. Other code can then ask whether the area is occupied. Subscriptions are made in
 * OnStart and removed in OnDestroy, so they live exactly as long as the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle;

public class CharacterSpawner : SceneElementComponent
{
    /// <summary>
    /// Normal overlap test: a candidate spot is rejected if it touches a blockable element, a
    /// character or an item.
    /// </summary>
    private static readonly int s_normalLayerMask = CollisionLayerUtils.GetBlockableElementMask()
        | CollisionLayerUtils.GetCharacterMask() | CollisionLayerUtils.GetItemMask();
    /// <summary>
    /// Relaxed test used after many failed attempts: only blockable elements count, so a character
    /// may be placed overlapping other characters or items.
    /// </summary>
    private static readonly int s_fallbackLayerMask = CollisionLayerUtils.GetBlockableElementMask();
    /// <summary>
    /// IDs of characters inside the collider. Because it is a set, a repeated enter for the same ID
    /// is counted once. It is only filled on clients, since the handlers are subscribed only there.
    /// </summary>
    private HashSet<InstanceId> m_clientStayCharacters = new();

    public delegate void CharacterEventHandler(CharacterSpawner sender, Character character);
    public CharacterEventHandler? OnCharacterEntered;
    public CharacterEventHandler? OnCharacterLeft;

    public bool ClientHasStayCharacters => m_clientStayCharacters.Count > 0;

    public CharacterSpawnerTemplate Template => (CharacterSpawnerTemplate)ElementTemplate;

    protected override void OnStart()
    {
        base.OnStart();

        if (IsClient)
        {
            Collider.OnCollisionEnter += OnCollisionEnter;
            Collider.OnCollisionExit += OnCollisionExit;
        }
    }

    protected override void OnDestroy()
    {
        if (IsClient)
        {
            Collider.OnCollisionEnter -= OnCollisionEnter;
            Collider.OnCollisionExit -= OnCollisionExit;
        }

        base.OnDestroy();
    }

    private void OnCollisionEnter(Collider collider)
    {
        if (collider.IsCharacterCollider(out var character))
        {
            m_clientStayCharacters.Add(character.Id);
            OnCharacterEntered?.Invoke(this, character);
        }
    }

    private void OnCollisionStay(Collider collider)
    {
        if (collider.IsCharacterCollider(out var character))
        {
            m_clientStayCharacters.Add(character.Id);
        }
    }

    private void OnCollisionExit(Collider collider)
    {
        if (collider.IsCharacterCollider(out var character))
        {
            m_clientStayCharacters.Remove(character.Id);
            OnCharacterLeft?.Invoke(this, character);
        }
    }

    /// <summary>
    /// 选择一个随机位置
    /// </summary>
    /// <param name="character">要生成的角色配置</param>
    /// <param name="position">输出的生成位置（中心点位置，需要加上偏移量才是最终位置）</param>
    /// <param name="rotationAngle">输出的旋转角度</param>
    public void SelectRandomPosition(CharacterTemplate character, out Vector2D position, out float rotationAngle)
    {
        rotationAngle = Transform.RotationAngle;

        var template = (CharacterSpawnerTemplate)ElementTemplate;
        var characterOffset = new Vector2D(character.ColliderOffsetX, character.ColliderOffsetY);

        // Tries up to GetSpawnPositionRetryCount points, counting from 1 so i equals the attempt
        // number. With a count of 0 the loop is skipped and the spawner position is used.
        for (uint i = 1; i <= template.GetSpawnPositionRetryCount; ++i)
        {
            // Random point in a disc of SpawnRadius around the spawner, shifted by the character's
            // collider offset so the overlap test runs at the collider centre.
            position = Random.InsideUnitCircle() * template.SpawnRadius + Transform.Position + characterOffset;

            // Keeps the whole collider circle inside the scene: with a scene width of 20 and a
            // radius of 0.5, X is clamped to 0.5..19.5.
            position.X = MathUtils.Clamp(position.X, character.ColliderRadius, Scene.Template.Size.X - character.ColliderRadius);
            position.Y = MathUtils.Clamp(position.Y, character.ColliderRadius, Scene.Template.Size.Y - character.ColliderRadius);

            // 一定尝试次数后，只检测可阻挡元素的碰撞
            var layerMask = (i >= (DataConfig.Battle.SpawnPositionAttemptWarningThreshold / 2)) ? s_fallbackLayerMask : s_normalLayerMask;
            // From attempt SpawnPositionAttemptWarningThreshold / 2 onwards the fallback mask
            // applies: with a threshold of 8, attempts 4 and later ignore characters and items.
            // The first attempt that passes is accepted.
            if (!Scene.Physics.OverlapCircle(position, character.ColliderRadius, layerMask))
            {
                // Removes the collider offset again so the caller receives the character's own
                // position, not its collider centre.
                position -= characterOffset;
                // A success is still logged when it needed at least the threshold number of
                // attempts.
                if (i >= DataConfig.Battle.SpawnPositionAttemptWarningThreshold)
                {
                    LogWarning("Too many position attempts to spawn '{0}': {1}", character.Id, i);
                }
                return;
            }
        }

        // Every attempt overlapped, so the spawner's own position is returned as is, without
        // offset and without an overlap check.
        position = Transform.Position;

        LogWarning("Cannot spawn '{0}' in {1} attempts fallback to default position {2}, {3}",
            character.Id, template.GetSpawnPositionRetryCount, position, rotationAngle);
    }

    /// <summary>
    /// True when this spawner's template names the given team's ID as owner.
    /// </summary>
    public bool IsOwnerTeam(Team team) => Template.OwnerTeamId == team.TeamId;

    public static CharacterSpawner SelectDefaultSpawner(BattleScene scene, Team team)
    {
        // Only spawners owned by the team are candidates; throws if the scene has none.
        var teamSpawners = scene.CharacterSpawners.Where(spawner => spawner.IsOwnerTeam(team)).ToArray();
        if (teamSpawners.Length == 0) throw new InvalidOperationException($"Missing {nameof(CharacterSpawner)} for {team}");

        // Here the spawners of every other team, not characters, are the positions to keep away
        // from.
        var enemySpawners = scene.CharacterSpawners.Where(spawner => !spawner.IsOwnerTeam(team)).Select(spawner => spawner.Transform).ToArray();
        return SelectFarthestSpawner(scene, teamSpawners, enemySpawners);
    }

    /// <summary>
    /// 选择地图中最好的角色出生点
    /// </summary>
    public static CharacterSpawner SelectBestSpawner(BattleScene scene, Character character)
    {
        var teamSpawners = scene.CharacterSpawners.Where(spawner => spawner.IsOwnerTeam(character.Team)).ToArray();
        if (teamSpawners.Length == 0) throw new InvalidOperationException($"Missing {nameof(CharacterSpawner)} for {character.Team}");

        // Only characters on enemy teams whose roles pass the spawning character's IsNaturalEnemy
        // check are avoided.
        var enemySpawners = scene.Characters
            .Where(enemy => enemy.Team.IsEnemy(character.Team) && character.Template.Role.IsNaturalEnemy(enemy.Template.Role))
            .Select(enemy => enemy.Transform).ToArray();
        return SelectFarthestSpawner(scene, teamSpawners, enemySpawners);
    }

    /// <summary>
    /// Returns the spawner whose closest transform is farthest away. Example: if A's nearest threat
    /// is at 3 (squared 9) and B's at 5 (squared 25), B wins. Squared distances keep the same order
    /// as real ones, so no square root is needed.
    /// </summary>
    private static CharacterSpawner SelectFarthestSpawner(BattleScene scene, CharacterSpawner[] spawners, Transform[] transforms)
    {
        // 没有敌人时直接随机选择
        if (transforms.Length == 0) return scene.Random.Choice(spawners);

        CharacterSpawner? bestSpawner = null;
        // Starts below any squared distance, so the first spawner is always taken and a non-empty
        // spawners array always yields a result. Ties keep the earlier spawner because the
        // comparison is strict.
        var bestDistance = float.MinValue;

        foreach (var spawner in spawners)
        {
            var minDistance = transforms.Min(t => Vector2D.DistanceSquared(t.Position, spawner.Transform.Position));
            if (minDistance > bestDistance)
            {
                bestSpawner = spawner;
                bestDistance = minDistance;
            }
        }

        return bestSpawner!;
    }
}
