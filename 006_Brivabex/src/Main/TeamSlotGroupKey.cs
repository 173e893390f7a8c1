/*
 * Immutable value pair whose equality and hash both go through EqualityComparer<T>.Default for
 * each part, so it can serve as a dictionary or HashSet key. Because it implements IEquatable,
 * those collections call the typed Equals without boxing.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Main
{
    /// <summary>
    /// Grouping key of a team slot: the (team, character) preference pair. Two keys are equal when
    /// both parts are equal.
    /// </summary>
    struct ss<TTeamPref, TCharacterPref> : IEquatable<ss<TTeamPref, TCharacterPref>>
    {
        public readonly TTeamPref TeamPref;
        public readonly TCharacterPref CharacterPref;

        public ss(TTeamPref teamPref, TCharacterPref characterPref)
        {
            TeamPref = teamPref;
            CharacterPref = characterPref;
        }

        public bool Equals(ss<TTeamPref, TCharacterPref> other)
        {
            return EqualityComparer<TTeamPref>.Default.Equals(TeamPref, other.TeamPref) &&
                EqualityComparer<TCharacterPref>.Default.Equals(CharacterPref, other.CharacterPref);
        }

        public override bool Equals(object obj)
        {
            return obj is ss<TTeamPref, TCharacterPref> && Equals((ss<TTeamPref, TCharacterPref>)obj);
        }

        public override int GetHashCode()
        {
            // Null parts hash as 0. Multiplying by 31 keeps (x, y) and (y, x) apart in most cases,
            // and the sum wraps on overflow in an unchecked context.
            return EqualityComparer<TTeamPref>.Default.GetHashCode(TeamPref) * 31 +
                EqualityComparer<TCharacterPref>.Default.GetHashCode(CharacterPref);
        }
    }
}
