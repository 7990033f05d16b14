/*
 * Maps one row of the @BOY_38_TASK_STAT table to a status code and name plus three flags: whether
 * hours can be registered, whether the task can be billed and whether the task is editable. The
 * B1Field attributes give each property's column. The parameterless constructor leaves the strings
 * null and the flags false.
 */
using System;
using SBO;

namespace B1TimeTask.Model
{
    [B1Table("@BOY_38_TASK_STAT")]
    public class TaskStatus : IB1Object
    {
        [B1Field("Code")]
        public String Code { get; private set; }
        [B1Field("Name")]
        public String Name { get; private set; }
        [B1Field("U_BOY_CAN_REG")]
        public Boolean CanRegisterHours { get; private set; }
        [B1Field("U_BOY_CAN_BILL")]
        public Boolean CanBeBilled { get; private set; }
        [B1Field("U_BOY_TIE")]
        public Boolean TaskIsEditable { get; private set; }

        public TaskStatus()
        {
        }

        public TaskStatus(string code, string name, bool canRegisterHours, bool canBeBilled, bool taskIsEditable)
        {
            Code = code;
            Name = name;
            CanRegisterHours = canRegisterHours;
            CanBeBilled = canBeBilled;
            TaskIsEditable = taskIsEditable;
        }

        public override string ToString()
        {
            return Code + " - " + Name;
        }
    }
}
