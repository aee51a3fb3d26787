namespace Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport.Internal
{
	using Siemens.Automation.Basics.Collections.Generic;

	/// <summary>
	/// Hands out the unique ids of a text tree's nodes, takes released ids back for reuse and warns before the id
	/// range runs out.
	/// </summary>
	internal interface ICommonUIdProvider
	{
		int CurrentMaxUId { get; }

		bool ImpendingOverflow { get; }

		int ImpendingOverflowLevel { get; set; }

		int GetOneUId(out bool impendingOverflow);

		int[] GetManyUIds(int numberOfUIds, out bool impendingOverflow);

		void ReleaseOneUId(int uId);

		void ReleaseManyUIds(int[] uIds);

		int GetReservedUId(ReservedUId reservedUId);

		void Reset();

		void ResetAndInitialize(int[] initialUIds);

		void ResetAndInitialize(int initialMaxUId);
	}

	/// <summary>
	/// The unique ids the text editor's nodes get: new ones when nodes are created, and the choice between an id
	/// read back from a stored tree and a newly created one.
	/// </summary>
	internal interface ITextEditorUIdProvider
	{
		bool KeepUIds { get; set; }

		int GetNewUId();

		void StoreDiscardableUId(int discardableUId);

		void ReleaseDiscardableUIds();

		void Reset();

		void ResetAndInitUIds();

		int ChooseUId(int readUId, int createdUId);
	}
}
