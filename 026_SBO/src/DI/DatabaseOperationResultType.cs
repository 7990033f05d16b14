/*
 * Outcome of a database operation, where Fail and Error are aliases of Failure and so compare
 * equal to it.
 */
namespace SBO.DI
{
	public enum DatabaseOperationResultType
	{
		Success,
		Failure, 
		SuccessButRollback,
		Fail = Failure,
		Error = Failure
	}
}
