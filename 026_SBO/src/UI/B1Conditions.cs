namespace SBO.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using SAPbouiCOM;
    using SBO.UI.Collections;


    /// <summary>
    /// A wrapper class of the conditions object.
    /// </summary>
    public class B1Conditions
    {
        /// <summary>
        /// Private internal instance used by the managed wrapper. 
        /// </summary>
        private SAPbouiCOM.Conditions innerConditions;

        /// <summary>
        /// A parameterless constructor for the B1Conditions wrapper class.
        /// </summary>
        public B1Conditions()
        {
            // The new collection starts with no conditions, so Count is 0 until conditions are
            // added or loaded.
            this.InnerConditions = new ConditionsClass();
        }

        /// <summary>
        /// A constructor for the B1Conditions wrapper class accepting a SBO conditions object as parameter.
        /// </summary>
        /// <param name="conditions">The conditions object to be wrapped.</param>
        public B1Conditions(SAPbouiCOM.Conditions conditions)
        {
            // The given object is stored by reference, not copied, so Add and
            // ApplyAdditionalCondition change the caller's conditions too.
            this.InnerConditions = conditions;
        }

        /// <summary>
        /// A constructor that accepts a single field comparison.
        /// </summary>
        /// <param name="field">The database field name (alias).</param>
        /// <param name="value">The value to search.</param>
        public B1Conditions(string field, string value)
        {
            this.InnerConditions = new ConditionsClass();

            StringBuilder conditionXML = new StringBuilder();
            // The XML declares UTF-16 to match the .NET string that LoadFromXML is given.
            conditionXML.AppendFormat(@"<?xml version=""1.0"" encoding=""UTF-16""?>");
            conditionXML.AppendFormat("<conditions> ");
            // A null field is passed through as null, which AppendFormat writes as an empty alias;
            // any other value is escaped before going into the attribute.
            conditionXML.AppendFormat("<condition alias=\"{0}\" ", field == null ? field : TransformIllegalXmlChars(field));
            conditionXML.AppendFormat(" bracket_close_num=\"0\" ");
            conditionXML.AppendFormat(" bracket_open_num=\"0\" ");
            conditionXML.AppendFormat(" compare_fields=\"0\" ");
            conditionXML.AppendFormat(" compared_field_alias=\"\" ");
            conditionXML.AppendFormat(" cond_end_val=\"\" ");
            // A null value is written as an empty cond_value, so the filter compares the field
            // with an empty string.
            conditionXML.AppendFormat(" cond_value=\"{0}\" ", value == null ? value : TransformIllegalXmlChars(value));
            // Operation and relationship are written as the numbers of the enum values, which is
            // the form the attributes take.
            conditionXML.AppendFormat(" operation=\"{0}\" ", Convert.ToInt32(BoConditionOperation.co_EQUAL));
            conditionXML.AppendFormat(" relationship=\"0\" ");
            conditionXML.AppendFormat(" use_result=\"0\"/>");
            conditionXML.AppendFormat("</conditions>");

            this.InnerConditions.LoadFromXML(conditionXML.ToString());
        }

        /// <summary>
        /// A constructor that accepts an XML conditions string.
        /// </summary>
        /// <param name="xmlCondition">The XML string conditions.</param>
        public B1Conditions(string xmlCondition)
        {
            this.InnerConditions = new ConditionsClass();
            // The string is passed on as given with no escaping; it must already be in the
            // conditions XML format.
            this.InnerConditions.LoadFromXML(xmlCondition);
        }

        /// <summary>
        /// A constructor that creates multiple conditions from a predefined
        /// SBO.UI.Collections.ConditionPairs collection.
        /// </summary>
        /// <param name="conditionsPairs">The condition pairs object to load.</param>
        /// <param name="allMustBeTrue">True to join the conditions using AND (all must be true), false to join the conditions using OR (any of the conditions can be true).</param>
        public B1Conditions(ConditionPairs conditionsPairs, bool allMustBeTrue = true)
        {
            this.InnerConditions = new ConditionsClass();
            int count = 1;

            StringBuilder conditionsXmlBuilder = new StringBuilder();
            conditionsXmlBuilder.AppendFormat("<?xml version=\"1.0\" encoding=\"UTF-16\"?>");
            conditionsXmlBuilder.AppendFormat("<conditions>");

            // Pairs are written in the order the Keys collection yields them. An empty collection
            // yields "<conditions></conditions>", which loads no condition.
            foreach (string key in conditionsPairs.Keys)
            {
                // Keys are not null-checked here, unlike the single-field constructor;
                // TransformIllegalXmlChars throws on null.
                conditionsXmlBuilder.AppendFormat("<condition alias=\"{0}\" "
                    , TransformIllegalXmlChars(key));
                conditionsXmlBuilder.AppendFormat("    bracket_close_num=\"0\" ");
                conditionsXmlBuilder.AppendFormat("    bracket_open_num=\"0\" ");
                conditionsXmlBuilder.AppendFormat("    compare_fields=\"0\" ");
                conditionsXmlBuilder.AppendFormat("    compared_field_alias=\"\" ");
                conditionsXmlBuilder.AppendFormat("    cond_end_val=\"\" ");
                conditionsXmlBuilder.AppendFormat("    cond_value=\"{0}\" "
                    , TransformIllegalXmlChars(conditionsPairs[key]));
                conditionsXmlBuilder.AppendFormat("    operation=\"{0}\" "
                    , Convert.ToInt32(BoConditionOperation.co_EQUAL));

                // Only the last condition gets relationship 0; every earlier one links to the next
                // with AND or OR. Example: three pairs with allMustBeTrue false give OR, OR, 0.
                if (count != conditionsPairs.Count)
                {
                    conditionsXmlBuilder.AppendFormat("    relationship=\"{0}\" "
                        , allMustBeTrue ? Convert.ToInt32(BoConditionRelationship.cr_AND) : Convert.ToInt32(BoConditionRelationship.cr_OR));
                }
                else
                {
                    conditionsXmlBuilder.AppendFormat("    relationship=\"0\" ");
                }

                conditionsXmlBuilder.AppendFormat("    use_result=\"0\"/>");

                count++;
            }

            conditionsXmlBuilder.AppendFormat("</conditions>");

            string conditionsXml = conditionsXmlBuilder.ToString();

            this.InnerConditions.LoadFromXML(conditionsXml);
        }

        /// <summary>
        /// A constructor that accepts field name and values collections.
        /// </summary>
        /// <param name="field">The field name.</param>
        /// <param name="values">The values collection.</param>
        public B1Conditions(string field, ICollection<string> values)
        {
            this.InnerConditions = new ConditionsClass();
            int count = 1;

            StringBuilder conditionsXmlBuilder = new StringBuilder();
            conditionsXmlBuilder.AppendFormat("<?xml version=\"1.0\" encoding=\"UTF-16\"?>");
            conditionsXmlBuilder.AppendFormat("<conditions>");

            // Both the field and every value go through TransformIllegalXmlChars, so a null field
            // or null value throws.
            foreach (string value in values)
            {
                conditionsXmlBuilder.AppendFormat("<condition alias=\"{0}\" "
                    , TransformIllegalXmlChars(field));

                // One bracket opens on the first value and closes on the last, so the OR chain
                // stays grouped when joined with other conditions. Example: values A, B, C give
                // "(field=A OR field=B OR field=C)".
                if (count == 1)
                {
                    conditionsXmlBuilder.AppendFormat("    bracket_open_num=\"1\" ");
                }
                else
                {
                    conditionsXmlBuilder.AppendFormat("    bracket_open_num=\"0\" ");
                }

                // With a single value both the open and close bracket are 1 on the same condition.
                if (count == values.Count)
                {
                    conditionsXmlBuilder.AppendFormat("    bracket_close_num=\"1\" ");
                }
                else
                {
                    conditionsXmlBuilder.AppendFormat("    bracket_close_num=\"0\" ");
                }

                conditionsXmlBuilder.AppendFormat("    compare_fields=\"0\" ");
                conditionsXmlBuilder.AppendFormat("    compared_field_alias=\"\" ");
                conditionsXmlBuilder.AppendFormat("    cond_end_val=\"\" ");
                conditionsXmlBuilder.AppendFormat("    cond_value=\"{0}\" "
                    , TransformIllegalXmlChars(value));
                conditionsXmlBuilder.AppendFormat("    operation=\"{0}\" "
                    , Convert.ToInt32(BoConditionOperation.co_EQUAL));

                if (count != values.Count)
                {
                    conditionsXmlBuilder.AppendFormat("    relationship=\"{0}\" "
                        , Convert.ToInt32(BoConditionRelationship.cr_OR));
                }
                else
                {
                    conditionsXmlBuilder.AppendFormat("    relationship=\"0\" ");
                }
                conditionsXmlBuilder.AppendFormat("    use_result=\"0\"/>");

                count++;
            }

            conditionsXmlBuilder.AppendFormat("</conditions>");

            this.InnerConditions.LoadFromXML(conditionsXmlBuilder.ToString());
        }

        /// <summary>
        /// Finalizes an instance of the B1Conditions class.
        /// </summary>
        ~B1Conditions()
        {
            // Only this wrapper's reference is dropped; a GC.Collect call from a finalizer runs on
            // the finalizer thread.
            this.InnerConditions = null;
            GC.Collect();
        }


        /// <summary>
        /// Gets or sets the conditions object for the managed wrapper.
        /// </summary>
        public SAPbouiCOM.Conditions InnerConditions
        {
            get { return this.innerConditions; }
            private set { this.innerConditions = value; }
        }

        /// <summary>
        /// Gets a condition item by index.
        /// </summary>
        /// <param name="index">The index for the condition item.</param>
        /// <returns>A condition object.</returns>
        public SAPbouiCOM.Condition this[int index]
        {
            get { return this.InnerConditions.Item(index); }
        }

        /// <summary>
        /// Gets the total count of condition items.
        /// </summary>
        public int Count
        {
            get { return this.InnerConditions.Count; }
        }

        /// <summary>
        /// Gets the Conditions object as an XML representation.
        /// </summary>
        /// <returns>An XML representation of the Conditions object.</returns>
        public string GetAsXml()
        {
            return this.InnerConditions.GetAsXML();
        }

        /// <summary>
        /// Adds a new condition item.
        /// </summary>
        /// <returns>A condition object.</returns>
        public SAPbouiCOM.Condition Add()
        {
            return this.InnerConditions.Add();
        }

        /// <summary>
        /// Applies an additional condition and its relationship to the current 
        /// condition collection.
        /// </summary>
        /// <param name="additionalCondition">The new condition to add.</param>
        /// <param name="relationshipToPreviousCondition">The relationship between the 
        /// existing conditions and the new ones.</param>
        /// <returns>An updated conditions collection that is the result of joining the 
        /// original conditions and the new conditions, using the specified relationship.</returns>
        public B1Conditions ApplyAdditionalCondition(B1Conditions additionalCondition,
            BoConditionRelationship relationshipToPreviousCondition)
        {

            // A null or empty addition leaves this collection unchanged and returns the same
            // instance.
            if (additionalCondition == null || additionalCondition.Count == 0)
            {
                return this;
            }

            // When this collection is empty, nothing is bracketed and the added conditions keep
            // their own relationships, plus the outer brackets added below.
            if (this.InnerConditions.Count > 0)
            {
                Condition oFirstCond = this.InnerConditions.Item(0);
                // The existing conditions are wrapped in one more bracket pair so they act as one
                // group against the addition. Example: "A AND B" joined by OR with "C" becomes "(A
                // AND B) OR (C)".
                oFirstCond.BracketOpenNum = oFirstCond.BracketOpenNum + 1;

                Condition oLastCond = this.InnerConditions.Item(this.InnerConditions.Count - 1);
                oLastCond.BracketCloseNum = oLastCond.BracketCloseNum + 1;
                // The relationship is set on the last existing condition because each condition's
                // Relationship links it to the one that follows.
                oLastCond.Relationship = relationshipToPreviousCondition;
            }

            // The index runs from 1 so that i == 1 marks the first copied condition; items are
            // read at i - 1.
            for (int i = 1; i <= additionalCondition.Count; i++)
            {
                // Each field is copied onto a new condition added to this collection; the added
                // collection itself is only read, not changed.
                Condition currentTestCondition = this.InnerConditions.Add();
                Condition currentIteratedFormCondition = additionalCondition[i - 1];
                currentTestCondition.Alias = currentIteratedFormCondition.Alias;
                currentTestCondition.BracketOpenNum = currentIteratedFormCondition.BracketOpenNum;
                currentTestCondition.BracketCloseNum = currentIteratedFormCondition.BracketCloseNum;
                currentTestCondition.CompareFields = currentIteratedFormCondition.CompareFields;
                currentTestCondition.ComparedAlias = currentIteratedFormCondition.ComparedAlias;
                currentTestCondition.CondEndVal = currentIteratedFormCondition.CondEndVal;
                currentTestCondition.CondVal = currentIteratedFormCondition.CondVal;
                currentTestCondition.Operation = currentIteratedFormCondition.Operation;
                // The last copied condition keeps its own relationship; a later
                // ApplyAdditionalCondition call overwrites it with the relationship to the next
                // group.
                currentTestCondition.Relationship = currentIteratedFormCondition.Relationship;
                currentTestCondition.UseResult = currentIteratedFormCondition.UseResult;

                if (i == 1)
                {
                    currentTestCondition.BracketOpenNum += 1;
                }

                // This compares with the count on the inner object, which equals
                // additionalCondition.Count, so the last copied condition gets the extra closing
                // bracket.
                if (i == additionalCondition.InnerConditions.Count)
                {
                    currentTestCondition.BracketCloseNum += 1;
                }
            }

            return this;
        }

        /// <summary>
        /// Applies several additional conditions and the relationship each one has to its 
        /// previous condition to the current condition collection. 
        /// </summary>
        /// <param name="conditionsAndRelationships">The conditions to add and the relationships.</param>
        /// <returns>An updated conditions collection that is the result of joining the 
        /// original conditions and the new conditions, using the specified relationships.</returns>
        public B1Conditions ApplyAdditionalConditions(IDictionary<B1Conditions, BoConditionRelationship> conditionsAndRelationships)
        {
            // Conditions are joined one after another in the dictionary's enumeration order, and
            // each call wraps everything joined so far in another bracket. Example: with X, Y, Z
            // added to A, the result is "(((A) r1 (X)) r2 (Y)) r3 (Z)".
            foreach (KeyValuePair<B1Conditions, BoConditionRelationship> kvp in conditionsAndRelationships)
            {
                ApplyAdditionalCondition(kvp.Key, kvp.Value);
            }

            return this;
        }

        /// <summary>
        /// Applies several additional conditions over the current condition collection.
        /// </summary>
        /// <param name="conditions">The conditions to add.</param>
        /// <param name="relationship">The relationship between these conditions.</param>
        /// <returns>An updated conditions collection that is the result of joining the 
        /// original conditions and the new conditions, using the specified relationship.</returns>
        public B1Conditions ApplyAdditionalConditions(ICollection<B1Conditions> conditions, 
            BoConditionRelationship relationship)
        {
            // Each condition in the collection is joined in turn using the same relationship, so
            // the brackets nest the same way as in the dictionary overload.
            foreach (B1Conditions condition in conditions)
            {
                ApplyAdditionalCondition(condition, relationship);
            }

            return this;
        }

        /// <summary>
        /// Loads the conditions from an XML in the correct SBO format for conditions.
        /// </summary>
        /// <param name="xmlStr">The XML containing the correct SBO conditions format.</param>
        public void LoadFromXml(string xmlStr)
        {
            this.InnerConditions.LoadFromXML(xmlStr);
        }

        /// <summary>
        /// Transforms illegal xml characters in the conditions.
        /// </summary>
        /// <param name="data">The original condition string.</param>
        /// <returns>An XML-compatible string.</returns>
        private static string TransformIllegalXmlChars(string data)
        {
            // Placeholder "$AND$" keeps the real "&" pass from touching ampersands the earlier
            // replacements add; it is turned into "&" only after raw "&" is escaped. Example:
            // "a<b&c" becomes "a&lt;b&amp;c". Input already holding "$AND$" comes out with a bare
            // "&" in its place. Null input throws.
            return data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;").Replace("&", "$AND$amp;").Replace("$AND$", "&");
        }

        /// <summary>
        /// This struct contains typical, predefined condition collections.
        /// </summary>
        public struct CommonConditions
        {
            /// <summary>
            /// A pre-defined B1Conditions object that only contains Customers (and excludes the other business partner types).
            /// </summary>
            public static B1Conditions BpOnlyCustomers
            {
                // Each getter builds a new object on every access, so changes a caller makes to
                // one result do not affect later ones.
                get { return new B1Conditions("CardType", "C"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains transactions that are in open status.
            /// </summary>
            public static B1Conditions OpenDocuments
            {
                get { return new B1Conditions("DocStatus", "O"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains Suppliers (and excludes the other business partner types).
            /// </summary>
            public static B1Conditions BpOnlySuppliers
            {
                get { return new B1Conditions("CardType", "S"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains Leads (and excludes the other business partner types).
            /// </summary>
            public static B1Conditions BpOnlyLeads
            {
                get { return new B1Conditions("CardType", "L"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains Customers and Leads (and excludes the other business partner types).
            /// </summary>
            public static B1Conditions BpOnlyCustomersAndLeads
            {
                get
                {
                    // The second key differs only in case ("cardType"), so both pairs can be
                    // stored in ConditionPairs side by side; they are joined by OR.
                    ConditionPairs cp = new ConditionPairs();
                    cp.Add("CardType", "L");
                    cp.Add("cardType", "C");
                    return new B1Conditions(cp, false);
                }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains Customers and Suppliers (and excludes the other business partner types).
            /// </summary>
            public static B1Conditions BpOnlyCustomersAndSuppliers
            {
                get
                {
                    // Same as above: both card-type pairs, joined by OR, using keys that differ
                    // only in case.
                    ConditionPairs cp = new ConditionPairs();
                    cp.Add("CardType", "S");
                    cp.Add("cardType", "C");
                    return new B1Conditions(cp, false);
                }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains chart of accounts items that can be updated.
            /// </summary>
            public static B1Conditions Accounts
            {
                get { return new B1Conditions("Postable", "Y"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains chart of accounts items that are not updateable but for totaling and grouping purposes.
            /// </summary>
            public static B1Conditions AccountHeaders
            {
                get { return new B1Conditions("Postable", "N"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains items that can be sold.
            /// </summary>
            public static B1Conditions ItemsSales
            {
                get { return new B1Conditions("SellItem", "Y"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains items that can be purchased.
            /// </summary>
            public static B1Conditions ItemsPurchase
            {
                get { return new B1Conditions("PrchseItem", "Y"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains items whose quantity in the warehouse is updated automatically in the system.
            /// </summary>
            public static B1Conditions ItemsInventory
            {
                get { return new B1Conditions("InvntItem", "Y"); }
            }

            /// <summary>
            /// A pre-defined B1Conditions object that only contains active projects (that are not locked or closed).
            /// </summary>
            public static B1Conditions ProjectsActive
            {
                get { return new B1Conditions("Active", "Y"); }
            }
        }
    }
}
