/// <summary>
/// Small enums for wrap mode, blending, layer, footage and settings choices.
/// </summary>
public enum AEWrapMode {Once,Loop}
public enum AELayerBlendingType {NORMAL,ADD}
public enum AELayerType { COMPOSITION, FOOTAGE }
public enum AEFootageType { SolidSource, FileSource }
public enum AESettingsMode { Simple, Advanced} 
