/*
 * Clears and rebuilds the parameter numbering of function block invocations inside chart programs.
 * Run loads the micro context, walks the organization units linked from the resource, and hands
 * each unit whose type id equals ProgramCfcData's to ConvertProgram, which also recurses into
 * nested programs. For each invocation, ConvertParameters records every parameter's IOIndex and
 * Number as a tree of ParameterPosition values and nulls both attributes. UpgradeParameters then
 * walks the IO variables of the invoked unit in order, matches the recorded positions against
 * them, and inserts empty virtual parameters for slots that have no position. Run must come first
 * because it sets m_MicroContext.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using MicroModel = Siemens.Welrator.FunctionCharts.MicroModel;
using CoreModel = Siemens.Welrator.FunctionCharts.CoreModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class ConvertFromV14
	{
		#region Structs

		/// <summary>
		/// A parameter's former IOIndex and Number. Members holds the same data for its nested
		/// parameters and is null when the parameter had no Parameters relation.
		/// </summary>
		public struct ParameterPosition
		{
			public int IOIndex;
			public int Number;
			public ParameterPosition[] Members;
		}

		#endregion

		private readonly ICoreObject m_Resource;
		/// <summary>
		/// Only Run sets this, so ConvertProgram and its callees depend on Run having loaded it.
		/// </summary>
		private IMicroContext m_MicroContext;

		public ConvertFromV14(ICoreObject resource)
		{
			m_Resource = resource;
		}

		public void Run()
		{
			IWorkingContext context = Tools.GetWorkingContext(m_Resource);
			m_MicroContext = Tools.LoadMicroContext(context);

			using (ICoreObjectCollection coll = m_Resource.GetLinkedObjects(
				CoreModel.ResourceData2.OrganizationUnits, GetLinkedObjectsFlags.IncludeChildren))
			{
				foreach (ICoreObject obj in coll)
				{
					TypeId type = obj.GetObjectType().Id;
					if (type == CoreModel.ProgramCfcData.TypeId)
					{
						ConvertProgram(obj);
					}
				}
			}
		}

		private void ConvertProgram(ICoreObject program)
		{
			using (ICoreObjectCollection coll = program.GetLinkedObjects(
				CoreModel.ProgramCfcData.Statements, GetLinkedObjectsFlags.IncludeChildren))
			{
				foreach (ICoreObject obj in coll)
				{
					if (Tools.IsTypeOf(obj, CoreModel.InvocationData.TypeId))
					{
						// The invoked organization unit. Its IO variables, not the invocation
						// itself, define the expected parameter slots.
						IMicroObject type = m_MicroContext.GetMicroObject(obj.GetLinkedObject(
							CoreModel.InvocationData.TypeOrganizationUnit, GetLinkedObjectsFlags.IncludeChildren));
						IMicroObject parent = m_MicroContext.GetMicroObject(obj);
						// The positions must be captured before UpgradeParameters runs, because
						// ConvertParameters nulls the attributes it reads.
						ParameterPosition[] parameters = ConvertParameters(parent);
						UpgradeParameters(parent, parameters, type);
					}
				}
			}

			using (ICoreObjectCollection coll = program.GetLinkedObjects(
				CoreModel.ProgramCfcData.NestedPrograms, GetLinkedObjectsFlags.IncludeChildren))
			{
				foreach (ICoreObject nested in coll)
				{
					ConvertProgram(nested);
				}
			}
		}

		private static ParameterPosition[] ConvertParameters(IMicroObject parent)
		{
			// Stays null when the relation is absent, and UpgradeParameters then treats every slot
			// as missing.
			ParameterPosition[] members = null;
			using (IMicroObjectCollection coll = parent.TryGetLinkedObjects(
				MicroModel.ParameterParentData.Relations.Parameters))
			{
				if (coll != null)
				{
					members = new ParameterPosition[coll.Count];
					for (int i = 0; i < coll.Count; ++i)
					{
						IMicroObject parameter = coll[i];
						// Both attributes must hold boxed ints. A missing value makes the unboxing
						// cast throw.
						members[i].IOIndex = (int) parameter.GetAttribute(
							MicroModel.ParameterData.Attributes.IOIndex);
						members[i].Number = (int) parameter.GetAttribute(
							MicroModel.ParameterData.Attributes.Number);
						// After this, the returned array is the only remaining record of the old
						// numbering.
						parameter.SetAttribute(MicroModel.ParameterData.Attributes.IOIndex, null);
						parameter.SetAttribute(MicroModel.ParameterData.Attributes.Number, null);
						members[i].Members = ConvertParameters(parameter);
					}
				}
			}

			return members;
		}

		/// <summary>
		/// Recursive. positions[i] was built from parameterParent's Parameters relation in the same
		/// order, so positions[i] and parameters[i] describe the same object. Each nested level is
		/// aligned against the matching IO variable.
		/// </summary>
		public static void UpgradeParameters(IMicroObject parameterParent,
				ParameterPosition[] positions, IMicroObject ioParent)
		{
			using (IMicroObjectCollection ios = ioParent.TryGetLinkedObjects(
				MicroModel.IOVariableParentData.Relations.IOVariables))
			{
				if (ios != null)
				{
					ParameterInfo indices = new ParameterInfo();
					using (IMicroObjectCollection parameters =
						parameterParent.GetLinkedObjects(MicroModel.ParameterParentData.Relations.Parameters))
					{
						// positions and parameters must be alignable
						int posIndex = 0;
						int missingCount = 0;
						for (int ioIndex = 0; ioIndex < ios.Count; ++ioIndex)
						{
							IMicroObject io = ios[ioIndex];
							int minInstance = (int) io.GetAttribute(MicroModel.IOVariableData.Attributes.MinInstances);
							// Slot numbers start at 1 for mandatory IOs and at 0 otherwise. With
							// minInstance 2 the loop visits 1 and 2. With minInstance 0 it visits
							// only 0.
							int parAdded = minInstance > 0 ? 1 : 0;
							for (; parAdded <= minInstance; ++parAdded)
							{
								// A recorded position fills a slot only if both its IO index and
								// its number match, and positions are consumed strictly in order.
								if (positions != null && posIndex < positions.Length &&
									positions[posIndex].IOIndex == ioIndex && 
									positions[posIndex].Number == parAdded)
								{
									UpgradeParameters(parameters[posIndex], positions[posIndex].Members, io);
									++posIndex;
								}
								else
								{
									// Ensure explicit empty Parameter instances in the right order
									// before the referenced one.
									IMicroObject[] visibleNew = parameterParent.Context.CreateVirtualInstances(
										parameterParent, MicroModel.ParameterParentData.Relations.Parameters,
										MicroModel.ParameterData.TypeId, posIndex + missingCount, 1);
									Variable.CreateParameters(visibleNew[0], io);
									// New instances go to index posIndex + missingCount, which
									// counts the existing and inserted parameters handled so far.
									// Each empty instance therefore lands after them and before
									// the next referenced parameter.
									++missingCount;
								}
							}

							// Mandatory IOs can carry extra instances beyond the minimum. For
							// example, with minInstance 2 and recorded numbers 1, 2 and 3, the for
							// loop ends at parAdded 3, the while loop consumes 3 and ends at 4,
							// and 3 is written.
							if (minInstance > 0)
							{
								while (positions != null && posIndex < positions.Length && positions[posIndex].IOIndex == ioIndex)
								{
									UpgradeParameters(parameters[posIndex], positions[posIndex].Members, io);
									++posIndex;
									++parAdded;  // while loop semantics, no additional meaning
								}

								// indices is passed by ref, so ParameterInfo can accumulate it
								// across the IOs of this parent.
								ParameterInfo.AddAndWrite(parameterParent, ioIndex, parAdded - 1, ref indices);
							}
						}
					}
				}
			}
		}
	}
}
