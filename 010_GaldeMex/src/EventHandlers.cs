namespace GaldeMex {
    // AddEventHandlers of every window: the constructors call it before the form is built. Each
    // window's own ItemEvent and MenuEvent handlers check that the event is for its form, and
    // stop acting once the form is unloaded (Dispose clears the form).

    public partial class CALRALOR_MatlPlanCreateSupply {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanGenerate {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanItemDetail {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanItemProjAvail {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanOrderRec {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanOrderRecLU {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanProdPlnLU {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_MatlPlanWhatIfRec {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_PrdOrdSchedBoard {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_PrdRscSchedBoard {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }

    public partial class CALRALOR_SOSchedBoard {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }
    public partial class CALRALOR_ShipSchedBoard {
        /// <summary>
        /// Subscribes this window's item and menu handlers to the client's events.
        /// </summary>
        private void AddEventHandlers() {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                ItemEvent(formUid, ref pVal, ref bubbleEvent);
            };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => {
                bubbleEvent = true;
                MenuEvent(ref pVal, ref bubbleEvent);
            };
        }
    }
}
