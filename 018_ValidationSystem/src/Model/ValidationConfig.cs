/*
 * Holds one validation rule: its DocEntry, Name, Sort, Comments, Category and Active flag, the
 * Users string and UserSetting that the collection passes to the user-relevance check, and the
 * Trigger whose form type and event decide when the rule is looked up. It also holds a
 * ConditionType plus all three condition objects (none, simple, SQL) side by side. Every part is
 * passed through the constructor. CreateEmptyConfiguration builds a blank rule whose sub-objects
 * come from their own empty factories.
 */
namespace ValidationSystem.Model
{
    using SAPbouiCOM;

    public class ValidationConfig
    {
        #region Constructors and Destructors

        public ValidationConfig(
            int docEntry,
            string name,
            int sort,
            string users,
            Shared.Model.UserSetting userSetting,
            ValidationConfigTrigger trigger,
            ValidationConditionType conditionType,
            ValidationConfigNoCondition noCondition,
            ValidationConfigSimpleCondition simpleCondition,
            ValidationConfigSqlCondition sqlCondition,
            string comments,
            bool active,
            string category)
        {
            this.Active = active;
            this.Category = category;
            this.DocEntry = docEntry;
            this.Name = name;
            this.Trigger = trigger;
            this.ConditionType = conditionType;
            this.NoCondition = noCondition;
            this.SimpleCondition = simpleCondition;
            this.SqlCondition = sqlCondition;
            this.Sort = sort;
            this.Comments = comments;
            this.Users = users;
            this.UserSetting = userSetting;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the constructor assigns DocEntry; the overview grid orders rules by it and opens a
        /// rule by this number.
        /// </summary>
        public int DocEntry { get; private set; }

        public string Name { get; set; }

        public ValidationConfigTrigger Trigger { get; set; }

        public ValidationConditionType ConditionType { get; set; }

        public ValidationConfigNoCondition NoCondition { get; set; }

        /// <summary>
        /// SimpleCondition and SqlCondition can be replaced only through the constructor, though
        /// the properties of the objects they hold stay writable.
        /// </summary>
        public ValidationConfigSimpleCondition SimpleCondition { get; private set; }

        public ValidationConfigSqlCondition SqlCondition { get; private set; }

        public int Sort { get; set; }

        public string Comments { get; set; }

        public bool Active { get; set; }

        public string Category { get; set; }

        public string Users { get; set; }

        public Shared.Model.UserSetting UserSetting { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A blank rule has DocEntry 0, Sort 100, UserSetting Include and ConditionType
        /// NoCondition, and is active. Name, users, comments and category are empty strings, and
        /// the trigger and condition objects are non-null, so callers can read nested fields
        /// without null checks.
        /// </summary>
        public static ValidationConfig CreateEmptyConfiguration()
        {
            string name = string.Empty;
            string users = string.Empty;
            string comments = string.Empty;
            ValidationConfigTrigger validationConfigTrigger = ValidationConfigTrigger.CreateEmptyInstance();
            ValidationConfigNoCondition noCondition = ValidationConfigNoCondition.CreateEmptyInstance();
            ValidationConfigSimpleCondition simpleCondition = ValidationConfigSimpleCondition.GetEmptyInstance();
            ValidationConfigSqlCondition sqlCondition = ValidationConfigSqlCondition.CreateEmptyInstance();
            string category = string.Empty;

            return new ValidationConfig(
                0,
                name,
                100,
                users,
                Shared.Model.UserSetting.Include,
                validationConfigTrigger,
                ValidationConditionType.NoCondition,
                noCondition,
                simpleCondition,
                sqlCondition,
                comments,
                true,
                category);
        }

        #endregion
    }
}
