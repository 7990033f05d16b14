/*
 * Status and priority to apply to service calls; ServiceCallUpdater skips either one when it is
 * -999.
 */
namespace MasterDataManager.ServiceCallDataManager.Model
{
	public class ServiceCallHeader
	{
		public int Priority { get; private set; }
		public int CallStatus { get; private set; }

		public ServiceCallHeader(int callStatus, int priority)
		{
			CallStatus = callStatus;
			Priority = priority;
		}
	}
}
