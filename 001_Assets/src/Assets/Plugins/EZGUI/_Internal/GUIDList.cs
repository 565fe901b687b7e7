/*
 * Declares callback types for mapping one string to another, getting an asset's path, and loading
 * an asset by path and type.
 */
using UnityEngine;

public delegate string GUIDFromPathDelegate( string guid );
/// <summary>
/// Object here means UnityEngine.Object, brought in by the using directive.
/// </summary>
public delegate string GetAssetPathDelegate( Object asset );
public delegate Object AssetLoaderDelegate( string path, System.Type type );
