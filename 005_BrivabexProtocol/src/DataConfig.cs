/*
 * Loads the configuration sets through a pluggable loader, checks each one with Validate as it
 * arrives, and publishes the results as static properties that later code reads. Initialize must
 * run first: it stores the two loaders that Load and LoadForbiddenKeywords use, fills the
 * properties one after another, and sets IsInitialized last. DataConfigContainer gives list-shaped
 * configs an id lookup that is built inside their Validate, so lookups only work on loaded data.
 * GetFiles names the same files Initialize reads, including the same two optional entries.
 */
using System;
using System.Collections.Generic;

using Brivabex.Protocol.Battle;
using ItemTemplateList = Brivabex.Protocol.Battle.ItemTemplateList;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Analytics;

namespace Brivabex.Protocol
{
    public static class DataConfig
    {
        // 针对 master 类进行初始化自检 
        public static void Initialize(ILoader loader, IKeywordsLoader keywordsLoader, bool loadForbiddenKeywords = true, bool loadRandomAINames = true) 
        {
            s_loader = loader;
            s_keywordsLoader = keywordsLoader;

            Items = Load<ItemTemplateList>("Items");
            Battle = Load<BattleConfig>("Battle");
            Characters = Load<CharacterTemplateList>("Characters");
            CharacterSkills = Load<CharacterSkillTemplateList>("CharacterSkills");
            Buffs = Load<BuffTemplateList>("Buffs");
            AI = Load<AIConfig>("AI");
            UserItems = Load<ItemConfig>("UserItems");
            User = Load<UserConfig>("User");
            Analytics = Load<AnalyticsConfig>("Analytics");

            // When either flag is false, that property keeps whatever value it had before this
            // call; LoadForbiddenKeywords can fill ForbiddenKeywords later.
            if (loadForbiddenKeywords) 
                LoadForbiddenKeywords();

            if (loadRandomAINames)
                RandomAINames = Load<RandomAINames>("RandomAINames");

            IsInitialized = true;
        }

        /// <summary>
        /// Each call builds a new list, so the caller may change it. With the same flags it names
        /// the files a matching Initialize call would read, though not in the same order.
        /// </summary>
        public static IEnumerable<string> GetFiles(bool includeForbiddenKeywords = true, bool includeRandomAINames = true)
        {
            List<string> files;

            files = new List<string>()
            {
                "Battle",
                "Characters",
                "CharacterSkills",
                "Items",
                "Buffs",
                "AI",
                "UserItems",
                "User",
                "Analytics",
            };

            if (includeForbiddenKeywords)
                files.Add("ForbiddenKeywords");

            if (includeRandomAINames)
                files.Add("RandomAINames");

            return files;
        }

        /// <summary>
        /// Needs Initialize to have stored a keywords loader, because before that s_keywordsLoader
        /// is null and this call throws NullReferenceException. Any filter loaded earlier is
        /// replaced.
        /// </summary>
        public static void LoadForbiddenKeywords()
        {
            ForbiddenKeywords = s_keywordsLoader.Load("ForbiddenKeywords");
        }

        /// <summary>
        /// ForbiddenKeywords reads null until LoadForbiddenKeywords runs again.
        /// </summary>
        public static void UnloadForbiddenKeywords()
        {
            ForbiddenKeywords = null;
        }

        /// <summary>
        /// Validate runs before the result is returned, so a property is only assigned data whose
        /// Validate did not throw. For DataConfigContainer types, this Validate also builds the id
        /// map that FindElement needs.
        /// </summary>
        private static T Load<T>(string path)
            where T : IConfg, new()
        {
            var serializable = s_loader.Load<T>(path);
            serializable.Validate();
            return serializable;
        }

        #region Config

        /// <summary>
        /// Load calls Validate once on each loaded object, and a config uses it to check its data
        /// and to derive values.
        /// </summary>
        public interface IConfg
        {
            void Validate();
        }

        /// <summary>
        /// DataConfigContainer uses Id as its dictionary key, so it must be unique within one
        /// container.
        /// </summary>
        public interface IConfigElement<TId> : IConfg
        {
            TId Id { get; }
        }

        #endregion

        #region Loader

        /// <summary>
        /// Maps a bare name such as "Items" to stored data and builds a T from it; the new()
        /// constraint lets implementations create T.
        /// </summary>
        public interface ILoader
        {
            T Load<T>(string path) where T : IConfg, new();
        }

        #endregion

        #region ForbiddenKeywords

        public interface IKeywordsLoader
        {
            KeywordFilter Load(string path);
        }

        #endregion

        public static BattleConfig Battle { get; private set; }

        public static CharacterTemplateList Characters { get; private set; }

        public static CharacterSkillTemplateList CharacterSkills { get; private set; }

        public static ItemTemplateList Items { get; private set; }
        
        public static BuffTemplateList Buffs { get; private set; }

        public static AIConfig AI { get; private set; }
        
        public static UserConfig User { get; private set; }

        public static KeywordFilter ForbiddenKeywords { get; private set; }
        
        public static RandomAINames RandomAINames { get; private set; }

        public static ItemConfig UserItems { get; private set; }

        public static AnalyticsConfig Analytics { get; private set; }

        public static bool IsInitialized { get; private set; }

        private static ILoader s_loader;

        private static IKeywordsLoader s_keywordsLoader;
    }

    /// <summary>
    /// Validate first indexes every element returned by GetElements, then validates each element,
    /// so all elements are registered before any element's Validate runs.
    /// </summary>
    public abstract class DataConfigContainer<TId, TElement> : DataConfig.IConfg
        where TElement : class, DataConfig.IConfigElement<TId>
    {
        public abstract IEnumerable<TElement> GetElements();

        /// <summary>
        /// Runs once per instance. A second call throws because m_map is already set, and this also
        /// happens after a first call that failed partway. A duplicate id throws ArgumentException
        /// with the type name placed before the id, e.g. a second element with Id 7 gives "Already
        /// has X element with Id: '7'", where X is the element type's name.
        /// </summary>
        public virtual void Validate()
        {
            if (m_map != null)
                throw new InvalidOperationException("Already initialized");

            m_map = new Dictionary<TId, TElement>();

            foreach (var element in GetElements())
            {
                if (m_map.ContainsKey(element.Id))
                    throw new ArgumentException(string.Format("Already has {1} element with Id: '{0}'", element.Id, typeof(TElement).Name));

                m_map.Add(element.Id, element);
            }

            foreach (var element in m_map.Values)
            {
                element.Validate();
            }
        }
        
        /// <summary>
        /// Returns null for an unknown id, because TryGetValue leaves element at its default.
        /// Validate must have run first, since m_map is null before that.
        /// </summary>
        public TElement FindElement(TId id)
        {
            TElement element;
            m_map.TryGetValue(id, out element);
            return element;
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the element is not a T, so a null
        /// result does not tell the caller which case happened.
        /// </summary>
        public T FindElement<T>(TId id) where T : class, TElement
        {
            TElement element;
            m_map.TryGetValue(id, out element);
            return element as T;
        }

        /// <summary>
        /// The index is derived data that Validate rebuilds, so it is kept out of serialization.
        /// </summary>
        [NonSerialized]
        private Dictionary<TId, TElement> m_map;
    }
}
