namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Model {
	using global::System;
	using global::System.CodeDom.Compiler;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.CompilerServices;
	using global::Siemens.Automation.ObjectFrame;
	using global::Siemens.Automation.ObjectFrame.Meta;
	using global::Siemens.Automation.ObjectFrame.Private;
	using global::Siemens.Automation.ObjectFrame.ExternalizationCode;
	using global::Siemens.Automation.ObjectFrame.ObjectModel;
	using global::Siemens.Automation.ObjectFrame.Collections;
	using global::System.Collections;
	using global::Siemens.Automation.ObjectFrame.ObjectProperty;
	using global::Siemens.Automation.ObjectFrame.Traversal;
	using global::Siemens.Automation.ObjectFrame.Events;

	/// <summary>
	/// <para>Summary description for EventData.</para>
	/// <para>This class/module is generated, do not change the source code!</para>
	/// </summary>
	[GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	public static class EventData
	{
		///<summary>
		///Identifies the type 'EventData'
		///</summary>
		public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(33554513);

		///<summary>
		///Identifies the relation 'AggregatingFolder'
		///</summary>
		public static readonly RelationId AggregatingFolder = GeneratedCodeHelper.CreateRelationId(139280);

		///<summary>
		///Identifies the relation 'TraceScopeCombinedRecords'
		///</summary>
		public static readonly RelationId TraceScopeCombinedRecords = GeneratedCodeHelper.CreateRelationId(4129157);

		///<summary>
		///Identifies the relation 'TraceScopeConfigurations'
		///</summary>
		public static readonly RelationId TraceScopeConfigurations = GeneratedCodeHelper.CreateRelationId(4129153);

		///<summary>
		///Identifies the relation 'TraceScopeJobs'
		///</summary>
		public static readonly RelationId TraceScopeJobs = GeneratedCodeHelper.CreateRelationId(4129155);

		///<summary>
		///Identifies the relation 'TraceScopeMeasurements'
		///</summary>
		public static readonly RelationId TraceScopeMeasurements = GeneratedCodeHelper.CreateRelationId(4129156);

		///<summary>
		///Identifies the relation 'TraceScopeRecords'
		///</summary>
		public static readonly RelationId TraceScopeRecords = GeneratedCodeHelper.CreateRelationId(4129154);

		///<summary>
		///Identifies the relation 'Children'
		///</summary>
		public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

		///<summary>
		///Identifies the relation 'Comment'. This relation is marked as obsolete!
		///</summary>
		[Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);

		///<summary>
		///Identifies the relation 'DerivesTo'
		///</summary>
		public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

		///<summary>
		///Identifies the relation 'Environment'
		///</summary>
		public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);

		///<summary>
		///Identifies the relation 'InverseConsumer'
		///</summary>
		public static readonly RelationId InverseConsumer = GeneratedCodeHelper.CreateRelationId(151589);

		///<summary>
		///Identifies the relation 'InverseEntry'
		///</summary>
		public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(172546);

		///<summary>
		///Identifies the relation 'InverseInterfaceItems'
		///</summary>
		public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(233998);

		///<summary>
		///Identifies the relation 'InverseProvider'
		///</summary>
		public static readonly RelationId InverseProvider = GeneratedCodeHelper.CreateRelationId(151587);

		///<summary>
		///Identifies the relation 'InverseReferences'
		///</summary>
		public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);

		///<summary>
		///Identifies the relation 'InverseResourceAllocatorObjects'
		///</summary>
		public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);

		///<summary>
		///Identifies the relation 'InvisiblePartInverse'
		///</summary>
		public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);

		///<summary>
		///Identifies the relation 'IsDerivedFrom'
		///</summary>
		public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

		///<summary>
		///Identifies the relation 'IsInstanceOf'
		///</summary>
		public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

		///<summary>
		///Identifies the relation 'IsTypeOf'
		///</summary>
		public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

		///<summary>
		///Identifies the relation 'Parent'
		///</summary>
		public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

		///<summary>
		///Identifies the relation 'PartInverse'
		///</summary>
		public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);

		///<summary>
		///Identifies the relation 'RelatedPackage'
		///</summary>
		public static readonly RelationId RelatedPackage = GeneratedCodeHelper.CreateRelationId(270340);

		///<summary>
		///Identifies the relation 'ScopedLinkMaintainer'
		///</summary>
		public static readonly RelationId ScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(151598);

		///<summary>
		///Identifies the relation 'TRefParent'
		///</summary>
		public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

		///<summary>
		///Identifies the relation 'Target'
		///</summary>
		public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);

		///<summary>
		///Identifies the relation 'Textlists'
		///</summary>
		public static readonly RelationId Textlists = GeneratedCodeHelper.CreateRelationId(4268036);

		///<summary>
		///Identifies the relation 'TextualReferences'
		///</summary>
		public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

		///<summary>
		///Identifies the relation 'VisiblePartInverse'
		///</summary>
		public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);

		///<summary>
		///Identifies the relation 'Table'
		///</summary>
		internal static readonly RelationId Table = GeneratedCodeHelper.CreateRelationId(33554514);

			///<summary>
			///This function simply forwards to
			///GeneratedCodeHelper.CreateInstance(context, TypeId, null, null)
			///See GeneratedCodeHelper.CreateInstance() for details
			///</summary>
			public static ICoreObject CreateInstance(ICoreContext context)
			{
				return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
			}
			///<summary>
			///This function simply forwards to
			///GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null)
			///See GeneratedCodeHelper.CreateInstance() for details
			///</summary>
			public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
			{
				return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
			}
			///<summary>
			///This function simply forwards to
			///GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams)
			///See GeneratedCodeHelper.CreateInstance() for details
			///</summary>
			public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
			{
				return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
			}
			///<summary>
			///This function simply forwards to
			///GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null)
			///See GeneratedCodeHelper.CreateInstances() for details
			///</summary>
			public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
			{
				return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
			}
			///<summary>
			///This function simply forwards to
			///GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams)
			///See GeneratedCodeHelper.CreateInstances() for details
			///</summary>
			public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
			{
				return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
			}


		///<summary>
		///Name of the WelratorProgram object class
		///Maybe used by users to create selection dialogs, etc.
		///</summary>
		public static readonly string FullName = "Siemens.Welrator.PlcSim.BL.ObjectModel.Model.EventData";

			///<summary>
			///Identifies the incoming relations of the type 'EventData'
			///</summary>
			public static class InRelations
			{
				///<summary>
				///Identifies the incoming relation '[RelatedObject]' of the relation 'RelatedObject
				///</summary>
				public static readonly RelationId RelatedObject = GeneratedCodeHelper.CreateRelationId(270339);
				///<summary>
				///Identifies the incoming relation '[InterfaceItems]' of the relation 'InterfaceItems
				///</summary>
				public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(233997);
				///<summary>
				///Identifies the incoming relation '[AggregatedElements]' of the relation 'AggregatingFolder
				///</summary>
				public static readonly RelationId AggregatedElements = GeneratedCodeHelper.CreateRelationId(139283);
				///<summary>
				///Identifies the incoming relation '[Consumer]' of the relation 'Consumer
				///</summary>
				public static readonly RelationId Consumer = GeneratedCodeHelper.CreateRelationId(151588);
				///<summary>
				///Identifies the incoming relation '[InverseScopedLinkMaintainer]' of the relation 'InverseScopedLinkMaintainer
				///</summary>
				public static readonly RelationId InverseScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(151597);
				///<summary>
				///Identifies the incoming relation '[Provider]' of the relation 'Provider
				///</summary>
				public static readonly RelationId Provider = GeneratedCodeHelper.CreateRelationId(151586);
				///<summary>
				///Identifies the incoming relation '[Entry]' of the relation 'Entry
				///</summary>
				public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(172545);
				///<summary>
				///Identifies the incoming relation '[InvisibleParts]' of the relation 'InvisibleParts
				///</summary>
				public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
				///<summary>
				///Identifies the incoming relation '[Parts]' of the relation 'Parts
				///</summary>
				public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
				///<summary>
				///Identifies the incoming relation '[VisibleParts]' of the relation 'VisibleParts
				///</summary>
				public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
				///<summary>
				///Identifies the incoming relation '[Children]' of the relation 'Children
				///</summary>
				public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
				///<summary>
				///Identifies the incoming relation '[DerivesTo]' of the relation 'DerivesTo
				///</summary>
				public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
				///<summary>
				///Identifies the incoming relation '[IsDerivedFrom]' of the relation 'IsDerivedFrom
				///</summary>
				public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
				///<summary>
				///Identifies the incoming relation '[IsInstanceOf]' of the relation 'IsInstanceOf
				///</summary>
				public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
				///<summary>
				///Identifies the incoming relation '[IsTypeOf]' of the relation 'IsTypeOf
				///</summary>
				public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
				///<summary>
				///Identifies the incoming relation '[Parent]' of the relation 'Parent
				///</summary>
				public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
				///<summary>
				///Identifies the incoming relation '[TRefParent]' of the relation 'TRefParent
				///</summary>
				public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
				///<summary>
				///Identifies the incoming relation '[TextualReferences]' of the relation 'TextualReferences
				///</summary>
				public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
				///<summary>
				///Identifies the incoming relation '[InverseTarget]' of the relation 'InverseTarget
				///</summary>
				public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
				///<summary>
				///Identifies the incoming relation '[InverseComment]' of the relation 'InverseComment
				///</summary>
				public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
				///<summary>
				///Identifies the incoming relation '[References]' of the relation 'References
				///</summary>
				public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
				///<summary>
				///Identifies the incoming relation '[ResourceAllocatorObjects]' of the relation 'ResourceAllocatorObjects
				///</summary>
				public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
				///<summary>
				///Identifies the incoming relation '[Events]' of the relation 'Table
				///</summary>
				public static readonly RelationId Events = GeneratedCodeHelper.CreateRelationId(33554510);
				///<summary>
				///Identifies the incoming relation '[TextlistParent]' of the relation 'Textlists
				///</summary>
				public static readonly RelationId TextlistParent = GeneratedCodeHelper.CreateRelationId(4268035);
			}
	}
}
