/*
 * Maps one row of the @BOY_38_TASK_TYPE table to a code and a name; the empty constructor leaves
 * both null.
 */
using System;
using SBO;

namespace B1TimeTask.Model
{
    [B1Table("@BOY_38_TASK_TYPE")]
    public class TaskType : IB1Object
    {
        public TaskType(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public TaskType()
        {
        }

        [B1Field("Code")]
        public String Code { get; private set; }
        [B1Field("Name")]
        public String Name { get; private set; }
    }
}
