/*
 * Holds the general values to apply to service calls. ServiceCallUpdater leaves a field unchanged
 * when its int is -999 or the Queue is "X".
 */
namespace MasterDataManager.ServiceCallDataManager.Model
{
	public class ServiceCallGeneral
	{
		public int Origin { get; private set; }
		public int ProblemType { get; private set; }
		public int CallType { get; private set; }
		public int Technician { get; private set; }
		public int Assignee { get; private set; }
		public string Queue { get; private set; }

		public ServiceCallGeneral(int assignee, int callType, int origin, int problemType, string queue, int technician)
		{
			Assignee = assignee;
			CallType = callType;
			Origin = origin;
			ProblemType = problemType;
			Queue = queue;
			Technician = technician;
		}
	}
}
