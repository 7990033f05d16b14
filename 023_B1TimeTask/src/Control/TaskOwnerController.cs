/*
 * Builds a TaskOwner display pair from an owner id: -1 gets the no-owner text, an id not found
 * among employees gets the unknown-owner text, and any other id gets the employee's full name.
 */
using System.Linq;
using B1TimeTask.LRF;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    public static class TaskOwnerController
    {
        public static TaskOwner GetOwnerFromId(int ownerId)
        {
            if (ownerId == -1)
                return new TaskOwner(ownerId, Translation.NoOwner);
            var owner = EmployeeController.GetEmployees().FirstOrDefault(x => x.Id == ownerId);

            if (owner == null)
                return new TaskOwner(ownerId, Translation.UnknownOwner);

            return new TaskOwner(ownerId, owner.FullName);
        }
    }
}
