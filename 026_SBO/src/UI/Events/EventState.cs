namespace SBO.UI.Events
{
    /// <summary>
    /// Which stage of an event a check matches (B1ItemEvent.EventValidatorCreator): before the
    /// action, after it, after it succeeded or after it failed. The other names used across the
    /// parts share the value of the stage they mean.
    /// </summary>
    public enum EventState
    {
        BeforeAction = 0,
        NotBeforeAction = 1,
        ActionSuccess = 2,
        NotActionSuccess = 3,

        // Before the action
        Before = BeforeAction, BeforeEvent = BeforeAction, ebeBefore = BeforeAction, et_BEFORE_ACTION = BeforeAction,
        ES_BEFORE = BeforeAction, ebsBeforeAction = BeforeAction, es_BeforeAction = BeforeAction, ebs_BeforeAction = BeforeAction,
        ES_BEFORE_ACTION = BeforeAction, ebeforeAction = BeforeAction, ET_BEFORE = BeforeAction, ENT_BEFORE = BeforeAction,
        ef_BEFORE = BeforeAction, eState_Before = BeforeAction, ei_ITEM_PRESSED_BEFORE = BeforeAction, BeforeDataLoad = BeforeAction,
        Pressing = BeforeAction, ev_DOWN = BeforeAction, Bubble = BeforeAction, ES_NOT_PRESSED = BeforeAction,

        // After the action, whatever its outcome
        After = NotBeforeAction, afterAction = NotBeforeAction, AfterAction = NotBeforeAction, ebeAfter = NotBeforeAction,
        ES_AFTER = NotBeforeAction, et_AFTER_ACTION = NotBeforeAction, ebeAfterAction = NotBeforeAction, ES_AFTER_METHOD_EVENT = NotBeforeAction,
        AfterEvent = NotBeforeAction, ef_AFTER = NotBeforeAction, ebs_AfterAction = NotBeforeAction, ebsAfterAction = NotBeforeAction,
        es_AfterAction = NotBeforeAction, ebsAfter = NotBeforeAction, ebeHasHappened = NotBeforeAction, eState_After = NotBeforeAction,
        OnAfter = NotBeforeAction, ENT_AFTER = NotBeforeAction, ei_ITEM_PRESSED_AFTER = NotBeforeAction, AfterDataLoad = NotBeforeAction,
        VisibleAfter = NotBeforeAction, Pressed = NotBeforeAction, ES_PRESSED = NotBeforeAction, Released = NotBeforeAction,
        ev_RELEASE = NotBeforeAction, ed_ONLY_ITEM_PRESSED = NotBeforeAction, FinishingLoad = NotBeforeAction, EventAdd = NotBeforeAction,
        Both = NotBeforeAction, Any = NotBeforeAction, Around = NotBeforeAction, Native = NotBeforeAction, ES_OUT = NotBeforeAction,
        ES_NOTOVERRIDED = NotBeforeAction, es_NonEditMode = NotBeforeAction,

        // After the action succeeded
        AfterActionSuccess = ActionSuccess, eactionSuccess = ActionSuccess, es_ActionSuccess = ActionSuccess, ebeAfterActionSuccess = ActionSuccess,
        ES_AFTER_SUCCESS = ActionSuccess, AfterSuccess = ActionSuccess, IsSucceeded = ActionSuccess, OK = ActionSuccess,

        // After the action failed, or before it happened
        ebeHasNotHappened = NotActionSuccess, EventNotLoaded = NotActionSuccess,
    }
}
