/*
 * Creates FolderSnapIn instances for the folder business logic and turns stored common object ids
 * back into objects. Resolve reads one type string and picks by its value. For the folder id, it
 * returns the FolderSnapIn service of the parent's business logic. Two other ids wrap the parent
 * browsable in a new ChartSequenceBrowsable or ForceTableBrowsable. An unknown id or a parent of
 * the wrong kind yields null.
 */
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Factory for the folder business logic
	/// </summary>
	internal sealed class FolderSnapInFactory :
		AbstractDlcBase,
		IFolderBLImplementationFactory,
		ICommonObjectIdResolver
	{
		/// <summary>
		/// Private, so no code outside this class can construct it with new.
		/// </summary>
		private FolderSnapInFactory()
		{
		}

		#region IFolderBLSnapInFactory

		/// <summary>
		/// Each call returns a new, unconnected snap-in; SetGenericSnapIn must run on it before any
		/// other member is used.
		/// </summary>
		IFolderBL IFolderBLImplementationFactory.getInstance()
		{
			return new FolderSnapIn();
		}

		#endregion

		#region ICommonObjectIdResolver

		object ICommonObjectIdResolver.Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent)
		{
			object commonObject = null;
			// Exactly one string is read; the format argument is not consulted.
			string typeId = reader.ReadString();

			switch (typeId)
			{
				// Matches the string FolderSnapIn.WriteId writes.
				case "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder" :
					{
						IBusinessLogicConnector businessLogicConnector = parent as IBusinessLogicConnector;
						// A parent that is not a business-logic connector leaves the result null.
						if (businessLogicConnector == null)
							break;
						IBusinessLogicObject businessLogic = businessLogicConnector.GetBusinessLogic();
						commonObject = Tools.GetService<FolderSnapIn>(businessLogic);
					}
					break;
				case "Siemens.Welrator.FunctionCharts.Starter.ChartSequence":
					{
						IBrowsable browsable = parent as IBrowsable;
						if (browsable == null)
							break;
						// A new wrapper is built on every resolution, around whatever browsable
						// the parent is.
						commonObject = new ChartSequenceBrowsable(browsable);
					}
					break;
                case "Siemens.Welrator.FunctionCharts.Starter.ForceTable":
                    {
                        // Same rule as the chart sequence case: a parent that is not browsable
                        // leaves the result null.
                        IBrowsable browsable = parent as IBrowsable;
                        if (browsable != null)
                        {
                            commonObject = new ForceTableBrowsable(browsable);
                        }
                    }
                    break;
				default:
					break;
			}
			return commonObject;
		}

		#endregion
	} // class FolderSnapInFactory
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
