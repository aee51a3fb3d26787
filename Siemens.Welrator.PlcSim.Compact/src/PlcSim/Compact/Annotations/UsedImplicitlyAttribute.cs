namespace PlcSim.Compact.Annotations {
 /// <summary>
 /// Should be used on attributes and causes ReSharper
 /// to not mark symbols marked with such attributes as unused
 /// (as well as by other usage inspections)
 /// </summary>
 [System.AttributeUsage(System.AttributeTargets.All)]
 public sealed class UsedImplicitlyAttribute : System.Attribute
 {
  /// <summary>
  /// The values are fixed: UseKindFlags always returns 7, and TargetFlags always returns 1
  /// (Itself).
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Reviewed. Suppression is OK here.")]
  public ImplicitUseKindFlags UseKindFlags { get { return ImplicitUseKindFlags.Default; } }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Reviewed. Suppression is OK here.")]
  public ImplicitUseTargetFlags TargetFlags { get { return ImplicitUseTargetFlags.Default; } }
  /// <summary>
  /// The overloads accept kind flags, target flags, or both.
  /// </summary>
  public UsedImplicitlyAttribute()
  {
  }

  public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
  {
  }

  public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
  {
  }

  public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
  {
  }
 }
}
