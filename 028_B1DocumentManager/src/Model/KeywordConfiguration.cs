/*
 * Describes one configured keyword and bases identity on the keyword text alone, so lists and
 * hash-based collections treat two configurations with the same Keyword as one. Find builds
 * predicates for searching lists by keyword type. KeywordValidationResult adds a list for
 * collecting keywords to the usual validation result.
 */
using System;
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class KeywordConfiguration
    {
        #region Constructors
    
        public KeywordConfiguration(string keyword, string description, KeywordType type, string defaultValue, string validValues, string code, RootType root, bool favorite)
        {
            Keyword = keyword;
            Favorite = favorite;
            Root = root;
            Code = code;
            Description = description;
            Type = type;
            DefaultValue = defaultValue;
            ValidValues = validValues;
        }

        #endregion
    
        #region Properties

        public bool Favorite { get; private set; }
        public RootType Root { get; private set; }
        public string Code { get; private set; }
        public string Keyword { get; private set; }
        public string Description { get; private set; }
        public KeywordType Type { get; private set; }
        public string DefaultValue { get; private set; }
        public string ValidValues { get; private set; }

        #endregion

        #region Public methods methods

        /// <summary>
        /// Two configurations are equal when they are the same instance or their Keyword strings
        /// match by ordinal, case-sensitive comparison. For example, Keyword "Project" with code 1
        /// equals Keyword "Project" with code 2, but "project" does not.
        /// </summary>
        public bool Equals(KeywordConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || Equals(other.Keyword, Keyword);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means an instance of a derived class never equals a
            // KeywordConfiguration.
            return obj.GetType() == typeof(KeywordConfiguration) && Equals((KeywordConfiguration)obj);
        }

        public override int GetHashCode()
        {
            return Keyword != null ? Keyword.GetHashCode() : 0;
        }
        
        /// <summary>
        /// For Custom or Document the predicate matches nothing, so List.Find returns null and
        /// FindAll returns an empty list. Any other type matches configurations of exactly that
        /// type.
        /// </summary>
        public static Predicate<KeywordConfiguration> Find(KeywordType type)
        {
            return configuration => type != KeywordType.Custom && type != KeywordType.Document 
                && configuration.Type == type;
        }
        #endregion

    }

    public class KeywordValidationResult : ValidationResultBase
    {
        private readonly List<KeywordConfiguration> _keywords;

        #region Constructors

        public KeywordValidationResult()
        {
            ErrorBuilder = new System.Text.StringBuilder();
            Success = true;
            _keywords = new List<KeywordConfiguration>();
        }

        #endregion

        #region Properties

        public List<KeywordConfiguration> Keywords { get { return _keywords; } }

        #endregion

       
    }
}
