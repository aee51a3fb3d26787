namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Model {
  using System;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.Private;
  using Siemens.Automation.ObjectFrame.Meta;
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  public static class SimTableRow {

    public static ICoreObject CreateInstance(ICoreContext context) {
      return GeneratedCodeHelper.CreateInstance(context, TypeId, ((ICoreObject)(null)), ((ICreateParams)(null)));
    }

    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
      return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, ((ICreateParams)(null)));
    }

    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
      return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
    }

    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
      return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, ((ICreateParams)(null)));
    }

    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
      return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
    }
    public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(0x0200000E);
    public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(0x00012001);
    [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed " +
        "later on, its use should be avoided")]
    public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(0x0001200F);
    public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(0x0001200B);
    public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(0x0001200C);
    public static readonly RelationId InverseConsumer = GeneratedCodeHelper.CreateRelationId(0x00025025);
    public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(0x0002A202);
    public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(0x0003920E);
    public static readonly RelationId InverseProvider = GeneratedCodeHelper.CreateRelationId(0x00025023);
    public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(0x0001202B);
    public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(0x00012037);
    public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(0x00012033);
    public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(0x0001200A);
    public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(0x00012008);
    public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(0x00012009);
    public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(0x00012002);
    public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(0x0001202F);
    public static readonly RelationId RelatedPackage = GeneratedCodeHelper.CreateRelationId(0x00042004);
    public static readonly RelationId ScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(0x0002502E);
    public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(0x00012012);
    public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(0x00012003);
    public static readonly RelationId Textlists = GeneratedCodeHelper.CreateRelationId(0x00412004);
    public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(0x00012011);
    public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(0x00012031);
    internal static readonly RelationId Rows = GeneratedCodeHelper.CreateRelationId(0x02000010);
    internal static readonly RelationId Table = GeneratedCodeHelper.CreateRelationId(0x0200000F);
    public static readonly string FullName = "Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTableRow";
    public static class InRelations {
      public static readonly RelationId RelatedObject = GeneratedCodeHelper.CreateRelationId(0x00042003);
      public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(0x0003920D);
      public static readonly RelationId Consumer = GeneratedCodeHelper.CreateRelationId(0x00025024);
      public static readonly RelationId InverseScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(0x0002502D);
      public static readonly RelationId Provider = GeneratedCodeHelper.CreateRelationId(0x00025022);
      public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(0x0002A201);
      public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(0x00012032);
      public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(0x0001202E);
      public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(0x00012030);
      public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(0x00012001);
      public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(0x0001200B);
      public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(0x0001200A);
      public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(0x00012008);
      public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(0x00012009);
      public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(0x00012002);
      public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(0x00012012);
      public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(0x00012011);
      public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(0x0001201C);
      public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(0x00012010);
      public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(0x0001202A);
      public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(0x00012036);
      internal static readonly RelationId ByteRow = GeneratedCodeHelper.CreateRelationId(0x02000012);
      public static readonly RelationId Rows = GeneratedCodeHelper.CreateRelationId(0x0200000D);
      public static readonly RelationId TextlistParent = GeneratedCodeHelper.CreateRelationId(0x00412003);
    }
  }
}
