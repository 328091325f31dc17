/// <summary>Called by AssetManager when a scene's roads are loaded.</summary>
public delegate void OnAssetLoaded();
