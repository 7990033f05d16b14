namespace Config.Model
{
	/// <summary>
	/// This enum is used to shows which modules use the UniversalFunctions in B1UP
	/// </summary>
	public enum UniversalFunctionUsageLocations
	{
		//The validation system
		B1ValidationSystem = 1,

		//The FunctionButtons
		FunctionButtons = 2,

		//The Right-Click menu Creator
		RightClickMenuCreator = 3,

		//The ItemPlacementTool
		ItemPlacementTool = 4,

		//The AddAndEditMenues
		AddAndEditMenues = 5,

		//The B1UP Search
		B1Search = 6,

		//The Universal Function
		UniversalFunction = 7,
		
		//The Universal Function batch.
		UniversalFunctionBatch = 8,
		
		//The B1UP Dashboad
		DashBoard = 9,
		
		//The FunctionButton MultiButton
		FunctionButtonMultiButton = 10
	}
}
