/*
 * Pairs a task with its registration views. Views sort by the task's customer card code, and by
 * task name when card codes match.
 */
using System;
using System.Collections.Generic;

namespace B1TimeTask.Model
{
    public class TaskView : IComparable<TaskView>
    {
        public TaskView(Task task, List<TaskViewRegistration> registrationViews)
        {
            Task = task;
            Registrations = registrationViews;
        }

        public Task Task { get; private set; }
        public List<TaskViewRegistration> Registrations { get; private set; }

        /// <summary>
        /// Both comparisons use the culture-sensitive string.CompareTo.
        /// </summary>
        public int CompareTo(TaskView other)
        {
            var compareTo = Task.ConnectedObject.CardCode.CompareTo(other.Task.ConnectedObject.CardCode);
            if (compareTo == 0)
            {
                compareTo = Task.Name.CompareTo(other.Task.Name);
            }

            return compareTo;
        }
    }
}
