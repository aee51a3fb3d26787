/*
 * Resolves a dotted, possibly array-indexed member access against the interface of a data block or
 * a structured tag, for completion lists. The constructor keeps the first object of a browse
 * collection. Navigate does not look up the first part: the root member list comes from that
 * stored object, and each further part but the last is looked up in the current member list, which
 * is held in a private Container. The last part is then looked up, and the result is exposed
 * through Member and Children. Containers filter members by visibility and accessibility, and
 * IndexHelper records one index entry per resolved part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.Lang.Model.Blocks;
using S = Siemens.Welrator.PlcLanguages.Public.BlockInterface;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember
{
	public class AutoCompletionInterfaceNavigator : IInterfaceNavigator
	{
		private readonly ICoreObject m_FirstLevelObject;
		private readonly ObjectType m_ObjectType;

		public IEnumerable<ITiaObject> Children { get; private set; }
		public ITiaObject Member { get; private set; }
		public string MemberName { get; }

		/// <summary>
		/// Only element 0 is kept, cast to ICoreObject, and the collection is disposed right
		/// afterwards, so callers must not use it again.
		/// </summary>
		public AutoCompletionInterfaceNavigator(IBrowsableCollection collection, ObjectType objectType)
		{
			if (collection == null)
			{
				throw new ArgumentNullException(nameof(collection));
			}

			m_ObjectType = objectType;
			m_FirstLevelObject = (ICoreObject)collection[0];


			collection.Dispose();
		}

		/// <summary>
		/// Trace for parts [DB, a, b]: at i=0 the container is null, so the root container is
		/// built. At i=1, a is looked up in the root members and the container becomes a's
		/// children. The loop then ends, and b is looked up in a's children. With a single part the
		/// loop never runs and Invalid is returned.
		/// </summary>
		public NavigatorScope Navigate(PartList Parts, out ErrorCodes errorCode)
		{
			if (Parts == null)
			{
				throw new ArgumentNullException(nameof(Parts));
			}

			errorCode = ErrorCodes.NO_ERROR;
			NavigatorScope result = NavigatorScope.Invalid;
			Container container = null;
			ITiaObject tiaObject = null;

			for (int i = 0; i < Parts.Count - 1; i++)
			{
				tiaObject = Navigate(Parts, i, ref container);

				if (tiaObject == null)
				{
					// A miss after the root means the path cannot be resolved. At i==0 the miss is
					// expected, because container starts null.
					if (i > 0)
					{
						return NavigatorScope.Invalid;
					}

					container = InitializeExternalContainer(out result);
				}
			}


			// result stays Invalid when no root container could be built or Parts has one element;
			// Member and Children then keep their earlier values.
			if (result != NavigatorScope.Invalid)
			{
				S.IMember member = Lookup(container.Children, Parts.Last);
				Member = null;

				if (member != null)
				{
					container.Indices.AppendIndices(GetIndices(Parts.Last));
					Member = new SplBlockMember(member);
				}

				// Children lists every accessible member of the final container whether or not the
				// last part matched, so a partial last identifier still gets candidates. The
				// Select is evaluated lazily.
				Children = container.Children.Select(m => new SplBlockMember(m));
			}

			return result;
		}

		/// <summary>
		/// Advances one level by replacing the ref container with the matched member's children. It
		/// returns null and leaves container unchanged when the container is null or nothing
		/// matches.
		/// </summary>
		private ITiaObject Navigate(PartList parts, int index, ref Container container)
		{
			if (container == null)
			{
				return null;
			}

			Part part = parts[index];
			S.IMember rootMember = Lookup(container.Children, part);

			if (rootMember == null)
			{
				return null;
			}

			// One entry is appended per resolved part, and it is null for parts without array
			// access, so entries stay aligned with part positions.
			string[][] indices = container.Indices.AppendIndices(GetIndices(part));
			SplBlockMember result = new SplBlockMember(rootMember);
			// The new path holds only this member's name and a dot, not the parent path.
			string path = result.Name + ".";
			IEnumerable<S.IMember> children = Enumerable.Empty<S.IMember>();

			children = GetChildren(rootMember);
			container = new Container(path, indices, children, container.HeaderFamily);
			return result;
		}

		private static IEnumerable<S.IMember> GetChildren(S.IMember member)
		{
			if (member.Children == null)
			{
				return Enumerable.Empty<S.IMember>();
			}

			return member.Children;
		}

		private static string[] GetIndices(Part part)
		{
			if (!part.IsArrayAccess)
			{
				return null;
			}

			return part.ArrayAccess.ToArray();
		}

		protected static IEnumerable<S.IMember> GetRootContainer(ICoreObject coreObject)
		{
			var view = coreObject.GetService<S.IMemberStructuralView>();
			view.SwitchViewElements((S.ViewElements)33, false);
			return view;
		}

		/// <summary>
		/// Matching ignores case under the invariant culture, and the first match wins when names
		/// repeat. A null member list or an empty identifier yields null.
		/// </summary>
		private static S.IMember Lookup(IEnumerable<S.IMember> container, Part part)
		{
			if (container == null)
			{
				return null;
			}

			string name = part.Identifier;

			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			return container.FirstOrDefault(member => IsMatchingName(member, name));

		}

		/// <summary>
		/// A data block type takes precedence. Otherwise the object must provide a tag whose data
		/// type resolves to a user data type, or null is returned with scope Invalid. The path is
		/// the quoted name plus a dot, so Motor becomes "Motor". with quotes. Both roots start with
		/// empty indices and an empty header family.
		/// </summary>
		private Container InitializeExternalContainer(out NavigatorScope navigatorScope)
		{
			navigatorScope = NavigatorScope.Invalid;

			if (m_ObjectType == ObjectType.DataBlock)
			{
				IBlock block = GetDatablock();
				string path = "\"" + block.Name + "\".";
				navigatorScope = NavigatorScope.DataBlock;

				return new Container(path, IndexHelper.EmptyIndices, GetRootContainer(block.CoreObject), string.Empty);
			}

			IBLTag structuredTag = GetStructuredTag();

			if (structuredTag != null)
			{
				IUserDataType userDataType = GetStructuredTagUserType(structuredTag);

				if (userDataType != null)
				{
					string path = "\"" + structuredTag.Name + "\".";
					navigatorScope = NavigatorScope.StructuredTag;

					return new Container(path, IndexHelper.EmptyIndices, GetRootContainer(userDataType.CoreObject),
						string.Empty);
				}
			}

			return null;
		}

		private IDataBlock GetDatablock()
		{
			return (IDataBlock)m_FirstLevelObject.GetIECPLObject();
		}

		private IBLTag GetStructuredTag()
		{
			return m_FirstLevelObject.GetService<IBLTag>();
		}

		private static IUserDataType GetStructuredTagUserType(IBLTag tag)
		{
			ICoreObject coreObject = tag.DataType?.CoreObject;
			if (coreObject != null)
			{
				return (IUserDataType)coreObject.GetIECPLObject();
			}

			return null;
		}

		private static bool IsMatchingName(S.IMember member, string name)
		{
			return (string.Equals(member.Name, name, StringComparison.InvariantCultureIgnoreCase));
		}

		private class Container
		{
			public string Path { get; }
			public string[][] Indices { get; }

			public IEnumerable<S.IMember> Children { get; }

			public string HeaderFamily { get; }

			public Container(string path, string[][] indices, IEnumerable<S.IMember> children, string family)
			{
				Path = path;
				Indices = indices;
				// The filter runs lazily, each time Children is enumerated.
				Children = children.Where(IsMemberAccessible);
				HeaderFamily = family;
			}

			/// <summary>
			/// Extern members are always kept. InOut members are kept when HeaderFamily is null, or
			/// when they reference an external string, wide string or UDT type whose header data
			/// has this container's family. Every other case is excluded.
			/// </summary>
			private bool IsMemberAccessible(S.IMember member)
			{
				if (member == null)
				{
					return false;
				}

				if (!member.IsUserVisible)
				{
					return false;
				}

				switch (member.Accessibility)
				{
					case S.Accessibility.Extern:
						return true;
					case S.Accessibility.InOut:
						if (HeaderFamily == null)
						{
							return true;
						}

						switch (member.InsideExternal)
						{
							case S.TypeDataKind.InsideExternalString:
							case S.TypeDataKind.InsideExternalWString:
							case S.TypeDataKind.InsideExternalUdt:
								if (member.InsideExternalMember == null)
								{
									return false;
								}

								ICoreObject coreObject = member.InsideExternalMember.TypeData.GetExternalType();
								if (coreObject == null)
								{
									return false;
								}

								var headerData = coreObject.GetAttributeSet<IPlcHeaderData>();
								if (headerData == null)
								{
									return false;
								}

								if (headerData.HeaderFamily == HeaderFamily)
								{
									return true;
								}

								return false;
							default:
								return false;
						}
					default:
						return false;
				}
			}
		}
	}

	internal static class IndexHelper
	{
		public static string[][] EmptyIndices
		{
			// A new empty array is returned on each access.
			get { return new string[0][]; }
		}

		/// <summary>
		/// Returns a new array one longer, leaving source unchanged. For example, two entries plus
		/// ["1","2"] gives three entries, the last being ["1","2"].
		/// </summary>
		public static string[][] AppendIndices(this string[][] source, string[] value)
		{
			string[][] result = new string[source.Length + 1][];

			Array.Copy(source, result, source.Length);
			result[result.Length - 1] = value;

			return result;
		}
	}
}
