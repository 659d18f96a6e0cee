/*
 * Three storage-capacity requests with the same shape: each posts a gold amount and expects a
 * StorageCapacityResponseModel. They differ only in the endpoint path, which names building, item
 * or attacker storage.
 */
using President.Networking;

namespace President.Models.Apis.StorageCapacity
{
	[EntryPoint("/users/add-building-storage-capacity")]
	public class AddBuildingStorageCapacity : Api<StorageCapacityResponseModel>
	{
		[PostParam("gold")]
		public int gold;
	}

	[EntryPoint("/users/add-item-storage-capacity")]
	public class AddItemStorageCapacity : Api<StorageCapacityResponseModel>
	{
		[PostParam("gold")]
		public int gold;
	}

	[EntryPoint("/users/add-attacker-storage-capacity")]
	public class AddAttackerStorageCapacity : Api<StorageCapacityResponseModel>
	{
		[PostParam("gold")]
		public int gold;
	}
}
