using System;
using System.Globalization;
using System.Xml;
using SAPbouiCOM;
using SBO.Businesslogic.FormInfo;

namespace SBO.UI.Events
{
    /// <summary>
    /// Wraps a form data event; each field is read from the raw event on first access and then
    /// kept, and a setter replaces that value without touching the raw event.
    /// </summary>
    public class B1FormDataEvent
    {
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private BoEventTypes? _eventType;
        private string _formTypeEx;
        private string _formUid;
        private string _objectKey;
        private string _type;

        /// <summary>
        /// Fields start as null so that each getter fetches from the raw event only when first
        /// read.
        /// </summary>
        public B1FormDataEvent(BusinessObjectInfo pVal, bool bubbleEvent)
        {
            RawEventInfo = pVal;
            _actionSuccess = null;
            _beforeAction = null;
            _eventType = null;
            _formTypeEx = null;
            _formUid = null;
            _objectKey = null;
            _type = null;
            BubbleEvent = bubbleEvent;
        }

        /// <summary>
        /// Builds an event without a raw event; every field is set here, so the getters never reach
        /// the null RawEventInfo.
        /// </summary>
        public B1FormDataEvent(bool actionSuccess, bool beforeAction, BoEventTypes eventType, string formTypeEx, string formUid, string objectKey, string type, bool bubbleEvent)
        {
            ActionSuccess = actionSuccess;
            BeforeAction = beforeAction;
            EventType = eventType;
            FormTypeEx = formTypeEx;
            FormUid = formUid;
            ObjectKey = objectKey;
            Type = type;
            BubbleEvent = bubbleEvent;
        }

        public bool ActionSuccess
        {
            get
            {
                // Null marks "not read yet", which is why the nullable type is used instead of a
                // plain bool.
                if (_actionSuccess == null)
                {
                    _actionSuccess = RawEventInfo.ActionSuccess;
                }

                return _actionSuccess.Value;
            }

            set
            {
                _actionSuccess = value;
            }
        }

        public bool BeforeAction
        {
            get
            {
                if (_beforeAction == null)
                {
                    _beforeAction = RawEventInfo.BeforeAction;
                }

                return _beforeAction.Value;
            }

            set
            {
                _beforeAction = value;
            }
        }

        public BoEventTypes EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = RawEventInfo.EventType;
                }

                return _eventType.Value;
            }

            set
            {
                _eventType = value;
            }
        }

        public B1EventTypes EventTypeEx
        {
            get
            {
                // Converts through the numeric value, so B1EventTypes must use the same numbers as
                // BoEventTypes for the cast to be meaningful.
                return (B1EventTypes)Convert.ToInt32(EventType);
            }
        }

        public string FormTypeEx
        {
            get
            {
                // An empty string is cached, but a null from the raw event is not, so a null value
                // is fetched again on each read.
                return _formTypeEx ?? (_formTypeEx = RawEventInfo.FormTypeEx);
            }

            set
            {
                _formTypeEx = value;
            }
        }

        public string FormUid
        {
            get
            {
                return _formUid ?? (_formUid = RawEventInfo.FormUID);
            }

            set
            {
                _formUid = value;
            }
        }

        public string ObjectKey
        {
            get
            {
                return _objectKey ?? (_objectKey = RawEventInfo.ObjectKey);
            }

            set
            {
                _objectKey = value;
            }
        }
		
        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsDocEntry()
        {
            return GetObjectKeyAsInteger("DocEntry");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsJdtNum()
        {
            return GetObjectKeyAsInteger("JdtNum");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsAbsoluteEntry()
        {
            return GetObjectKeyAsInteger("AbsoluteEntry");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsPickListId()
        {
            // The tag name differs in case from the one in GetObjectKeyAsAbsoluteEntry, and the
            // lookup is case sensitive, so the two cannot be swapped.
            return GetObjectKeyAsInteger("Absoluteentry");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsServiceCallId()
        {
            return GetObjectKeyAsInteger("ServiceCallID");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as a string
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is empty
        /// </exception>
        /// <returns></returns>
        public string GetObjectKeyAsCardCode()
        {
            return TransformObjectKey("CardCode");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as a string
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is empty
        /// </exception>
        /// <returns></returns>
        public string GetObjectKeyAsItemCode()
        {
            return TransformObjectKey("ItemCode");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the Code tag name and returns the value of this node as a string
        /// </summary>
        /// <returns></returns>
        public string GetObjectKeyAsCode()
        {
            return TransformObjectKey("Code");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsEmployeeId()
        {
            return GetObjectKeyAsInteger("EmployeeID");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsCustomerEquipmentCardId()
        {
            return GetObjectKeyAsInteger("EquipmentCardNum");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsServiceContractId()
        {
            return GetObjectKeyAsInteger("ContractID");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsSolutionKnowledgeBaseId()
        {
            return GetObjectKeyAsInteger("SolutionCode");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsActivityCode()
        {
            return GetObjectKeyAsInteger("ContactCode");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as a string
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is empty
        /// </exception>
        /// <returns></returns>
        public string GetObjectKeyAsBillOfMaterialsProductId()
        {
            return TransformObjectKey("TreeCode");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer.
        /// The ObjectKey will not contain a valid Sales opportunity, when canceling or closing a Sales opportunity.
        /// As a result, the tagname &lt; SequentialNo &gt; will be used to retrieve the Sales opportunity Id.
        /// If it is not tagname &lt; SequentialNo &gt;, then the tag name &lt; OpprId &gt; will be used to retrieve the Sales opportunity Id.
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        public int GetObjectKeyAsSalesOpportunity()
        {
            // The check ignores case, but the lookup that follows is case sensitive, so a tag
            // spelled in another case passes this test and then fails with "not found".
            if (ObjectKey.ToUpperInvariant().Contains("<SEQUENTIALNO>"))
            {
                return GetObjectKeyAsInteger("SequentialNo");
            }

            // Used whenever SequentialNo is absent, including when the key has neither tag, in
            // which case this call throws.
            return GetObjectKeyAsInteger("OpprId");
        }

        /// <summary>
        /// Transforms the ObjectKey to a XmlDocument and retrieves the node with the specified tag name and returns the value of this node as an integer
        /// </summary>
        /// <exception cref="ObjectKeyException">
        /// The following set of circumstances will be thrown.
        /// ObjectKeyException: An invalid ObjectKey was passed along from the event
        /// ObjectKeyException: The ObjectKey doesn't contain the specified tag name
        /// ObjectKeyException: The value in the ObjectKey node is not an integer
        /// </exception>
        /// <returns></returns>
        private int GetObjectKeyAsInteger(string tagName)
        {
            int intValue;
            var stringValue = TransformObjectKey(tagName);

            // NumberStyles.None accepts only digits, so a sign, spaces or separators fail; for
            // example "42" parses, while " 42" and "-1" throw. Values above int.MaxValue also
            // throw.
            if (!int.TryParse(stringValue, NumberStyles.None, CultureInfo.InvariantCulture, out intValue))
            {
                throw new ObjectKeyException("Could not parse [" + stringValue + "] as integer");
            }

            return intValue;
        }

        private string TransformObjectKey(string tagName)
        {
            var xmlDocument = new XmlDocument();
            // Stops the parser from fetching external resources that the key XML might refer to.
            xmlDocument.XmlResolver = null;

            // Checked before parsing so an empty key gives a clear ObjectKeyException; invalid XML
            // instead surfaces as the XmlException from LoadXml, not as ObjectKeyException.
            if (String.IsNullOrEmpty(ObjectKey))
            {
                throw new ObjectKeyException("ObjectKey is null or empty");
            }

            xmlDocument.LoadXml(ObjectKey);
            // Matches by element name at any depth; when several elements share the name, only the
            // first in document order is used.
            var xmlNodeList = xmlDocument.GetElementsByTagName(tagName);

            if (xmlNodeList.Count <= 0)
            {
                throw new ObjectKeyException(string.Format("TagName {0} was not found in ObjectKey {1}", tagName, ObjectKey));
            }

            // InnerXml returns markup, so child elements or escaped characters in the node are
            // returned as XML text, not as plain text.
            var value = xmlNodeList[0].InnerXml;
            if (String.IsNullOrEmpty(value))
            {
                throw new ObjectKeyException(string.Format("ObjectKey value for tagName {0} is empty", tagName));
            }

            return value;
        }

        public string Type
        {
            get
            {
                return _type ?? (_type = RawEventInfo.Type);
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Null when the event was built from explicit values.
        /// </summary>
        public BusinessObjectInfo RawEventInfo { get; private set; }
        /// <summary>
        /// Set by handlers; the value is kept on this object, and a caller reads it back to decide
        /// whether the event goes on.
        /// </summary>
        public bool BubbleEvent { get; set; }

        public bool IsDataLoad()
        {
            return EventType == BoEventTypes.et_FORM_DATA_LOAD;
        }
        public bool IsDataDelete()
        {
            return EventType == BoEventTypes.et_FORM_DATA_DELETE;
        }
        public bool IsDataAdd()
        {
            return EventType == BoEventTypes.et_FORM_DATA_ADD;
        }
        public bool IsDataUpdate()
        {
            return EventType == BoEventTypes.et_FORM_DATA_UPDATE;
        }

        /// <summary>
        /// Returns true if the form type of the event is sales document.
        /// </summary>
        public bool IsFormTypeSalesDocument
        {
            get
            {
                return TypeAndDescription.IsFormTypeSalesDocument(FormTypeEx);
            }
        }

        /// <summary>
        /// Returns true if the form type of the event is purchase document.
        /// </summary>
        public bool IsFormTypePurchaseDocument
        {
            get
            {
                return TypeAndDescription.IsFormTypePurchaseDocument(FormTypeEx);
            }
        }
    }
}
