namespace PlcSim.Compact.Annotations {

 [System.Flags]
 public enum ImplicitUseKindFlags {
  /// <summary>
  /// Default is Access | Assign | InstantiatedWithFixedConstructorSignature, so 1 | 2 | 4 = 7.
  /// </summary>
  Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
  Access = 1,
  Assign = 2,
  InstantiatedWithFixedConstructorSignature = 4,
  InstantiatedNoFixedConstructorSignature = 8
 }

 /// <summary>
 /// Specify what is considered to be used implicitly when marked
 /// with <see cref="UsedImplicitlyAttribute"/> or <see cref="MeansImplicitUseAttribute"/>.
 /// </summary>
 [System.Flags]
 public enum ImplicitUseTargetFlags {
  Default = Itself,
  Itself = 1,
  Members = 2,
  /// <summary>
  /// WithMembers is 1 | 2 = 3.
  /// </summary>
  WithMembers = Itself | Members
 }
}
