/*
 * Keeps weapon, range, case and crate materials on shader and texture variants that match a
 * quality flag, and feeds reflection cubemaps into the gun shaders. Low-quality textures are
 * recognised by the "_LQ" suffix on their names, and switching quality means appending or
 * stripping that suffix and loading the other texture. A weapon enters through
 * QualityCheck(Weapon), which finds its material, forces Custom/GunShader and hands off to
 * QualityCheck(Material, bool). That method sends gun materials to CheckGunMaterials and the
 * CheckGunTextures coroutine, and sends a null material to the range-texture path through
 * GetTextureMaterials. Shared state includes degradeQuality, which every QualityCheck(Material,
 * bool) call resets, the currentWeapon that the coroutine reads, the rotation matrix built in
 * Awake, and the last cubemap GetCubemap loaded.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class QualityHandler : MonoBehaviour
{
	/// <summary>
	/// Loop index shared as a field by the loops in GetTextureMaterials, CheckTextureQuality and
	/// GetCubemap, so none of those loops may call another method that also loops on it.
	/// </summary>
	private int i20;
	
	/// <summary>
	/// When true, the quality methods move materials to "_LQ" textures and the vertex-lit shader;
	/// when false, they move them back to the full textures and high-quality shaders.
	/// </summary>
	private bool degradeQuality;
	private Ladder currentLadder;
	/// <summary>
	/// Loaded once from Resources on the first GetTextureMaterials call and kept after that.
	/// </summary>
	private Material[] showcaseMaterials;
	/// <summary>
	/// Stays null until GetTextureMaterials runs; CheckMarksmanQuality does nothing while it is
	/// null.
	/// </summary>
	private Material[] rangeMaterials;
	/// <summary>
	/// Appended to a texture name to form its low-quality name, e.g. "Map_DefaultRange_01" becomes
	/// "Map_DefaultRange_01_LQ"; removing its 3 characters from the end turns the name back.
	/// </summary>
	private string lowQualitySuffix;
	private string[] showcaseMaterialNames;
	private string showcaseLightmapName;
	private string hqShaderName;
	private string mTexture;
	private string oTexture;
	/// <summary>
	/// Set only by QualityCheck(Weapon). The upgrade path of CheckGunTextures reads it for the
	/// texture bundle load and the pack path, so a weapon check must come before any material-only
	/// check that upgrades.
	/// </summary>
	private Weapon currentWeapon;
	/// <summary>
	/// Chosen in UpdateReflectionShaderPreferences according to the reflection-shader setting.
	/// </summary>
	private Shader weaponShader;
	private Shader camouflageShader;
	/// <summary>
	/// Identity transform built in Awake and set as "_Rotation" on every material that receives a
	/// reflection cubemap.
	/// </summary>
	private Matrix4x4 matrix;
	
	/// <summary>
	/// Assigned by Awake, or looked up lazily by GetInstance if Awake has not run yet.
	/// </summary>
	[System.NonSerialized] private static QualityHandler _instance = null;
	
	/// <summary>
	/// The last cubemap GetCubemap loaded; it is reused only when its name matches the one being
	/// requested.
	/// </summary>
	private Texture2D cachedCubemap;
	
	/// <summary>
	/// Unity allows field defaults in a MonoBehaviour constructor. The showcase names are resolved
	/// under RangeTextures/Materials by GetTextureMaterials, and the empty strings are filled later
	/// by the gun and texture checks.
	/// </summary>
	public QualityHandler()
	{
		lowQualitySuffix = "_LQ";
		showcaseMaterialNames = new string[]{"LobbyRoom1_DIFF", "LobbyRoom3_DIFF"};
		showcaseLightmapName = "LobbyRoom1_LightMap";
		hqShaderName = string.Empty;
		mTexture = string.Empty;
		oTexture = string.Empty;
	}
	
	/// <summary>
	/// Returns the instance recorded by Awake. Before any Awake it searches the scene for a
	/// QualityHandler and caches the result, which is null when the scene has none.
	/// </summary>
	public static QualityHandler GetInstance() {
		if ( _instance == null )
			_instance = ((QualityHandler)(UnityEngine.Object.FindObjectOfType(typeof(QualityHandler))));
		return _instance;
	}
	
	public virtual void Awake()
	{
		// The singleton is recorded first, so GetInstance callers find this component even if a
		// later step throws.
		_instance = this;
		UpdateReflectionShaderPreferences();
		Quaternion r = Quaternion.Euler(0, 0, 0);
		matrix = default(Matrix4x4);
		// Zero translation, no rotation and unit scale give an identity matrix, so the "_Rotation"
		// set on reflective materials leaves the cubemap unrotated.
		matrix.SetTRS(Vector3.zero, r, new Vector3(1, 1, 1));
	}
	
	public virtual void QualityCheck(Weapon weapon)
	{
		// Collection items have no single camo material, so no quality work is done for them.
		if ( weapon.isCollection ) {
			return;
		}
		currentWeapon = weapon;
		Material materialToLowRes = null;
		AssetBundle activeBundle = null;
		
		// With the bundle override on, the material is read from the dev folder: packPath "P" and
		// camoMaterial "M" give "Assets/DevResources/P/Materials/M.mat".
		if (GlobalControl.GetBundleOverrideSetting())
		{
			string matPath = "Assets/DevResources/" + weapon.packPath + "/Materials/" + GlobalControl.CAMOUFLAGESETTINGS[weapon.weaponID].camoMaterial + ".mat";
			materialToLowRes = (Material)Resources.LoadAssetAtPath(matPath, typeof(Material));
		}
		// This also runs when the override load found nothing, so the override falls back to the
		// bundles. The weapon bundle is tried before the case bundle, matched by shortNameOfItem.
		if ( (materialToLowRes == null) )
		{
			if ( GlobalControl.weaponBundle && GlobalControl.weaponBundle.Contains(weapon.shortNameOfItem) ) {
				activeBundle = GlobalControl.weaponBundle;
			}
			else if ( GlobalControl.caseWeaponBundle && GlobalControl.caseWeaponBundle.Contains(weapon.shortNameOfItem) ) {
				activeBundle = GlobalControl.caseWeaponBundle;
			}
			else {
				// When neither bundle holds the weapon, nothing is changed and currentWeapon keeps
				// the value set above.
				Debug.LogWarning(" Returning as No Loaded Bundle Containms this weapon");
				return;
			}
			materialToLowRes = activeBundle.LoadAsset<Material>(GlobalControl.CAMOUFLAGESETTINGS[weapon.weaponID].camoMaterial);
		}
		if ( materialToLowRes != null )
		{
			if ( GlobalControl.debugDisplay ) {
				Debug.Log("materialToLowRes = " + materialToLowRes.name);
			}
			if ( GlobalControl.debugDisplay ) {
				Debug.Log("materialToLowResShader = " + materialToLowRes.shader.name);
			}
			
			bool defaultedShader = CheckShader(materialToLowRes);
			// CheckShader only logs an invalid shader. Whatever it reports, the material is
			// switched to Custom/GunShader before the quality pass, and CheckGunMaterials or
			// CheckGunTextures may then move it to another shader.
			materialToLowRes.shader = Shader.Find("Custom/GunShader");
			//RESET THE MATERIAL LOD TO WHAT THE USER WANTS
			QualityCheck(materialToLowRes);
		}
	}
	
	// for marksman and simple ranges
	public virtual void QualityCheck()
	{
		// A null material sends QualityCheck(Material, bool) to GetTextureMaterials instead of the
		// gun path.
		QualityCheck(null, false);
	}
	
	// for store weapons and gun attachments
	public virtual void QualityCheck(Material materialToCheck)
	{
		QualityCheck(materialToCheck, false);
	}
	
	// for store weapons and gun attachments
	public virtual void QualityCheck(Material materialToCheck, bool isAttachment)
	{
		// The flag and the ladder are re-read on every call, so each entry point is judged by the
		// current state and never by an earlier call's result.
		degradeQuality = false;
		currentLadder = GlobalControl.CURRENTACTIVELADDER;
		// This uses Unity object truthiness, so a destroyed material counts as missing and takes
		// the range path.
		if (materialToCheck)
		{
			CheckGunMaterials(materialToCheck, isAttachment);
		}
		else
		{
			GetTextureMaterials();
		}
	}
	
	/// <summary>
	/// Loads the showcase materials once, reloads the alley range material on every call, and then
	/// runs the menu showcase check or the range texture check depending on the current game mode.
	/// </summary>
	public virtual void GetTextureMaterials()
	{
		if ( showcaseMaterials == null )
		{
			showcaseMaterials = new Material[showcaseMaterialNames.Length];
			for ( i20=0; i20 < showcaseMaterialNames.Length; i20++ )
			{
				showcaseMaterials[i20] = (Material)(Resources.Load("RangeTextures/Materials/" + showcaseMaterialNames[i20]));
				if ( GlobalControl.debugDisplay )
				{
					Debug.Log(" trying to find path: " + "RangeTextures/Materials/" + showcaseMaterialNames[i20]);
					Debug.Log(" did it find it? " + showcaseMaterials[i20]);
				}
			}
		}
		
		// A new one-element array is built on every call, so later range checks always act on the
		// material as Resources currently returns it.
		rangeMaterials = new Material[1];
		rangeMaterials[0] = (Material)(Resources.Load("RangeTextures/Materials/Alley_Dif"));
		
		GameMode mode = GlobalControl.CURRENTGAMEMODE;
		if ( mode == GameMode.Menu )
		{
			CheckShowcaseTextureQuality();
		}
		else
		{
			CheckTextureQuality();
		}
	}

	
	// Needed for Marksman Range Quality adjusting
	public virtual void CheckMarksmanQuality()
	{		
		// In the Marksman range, the alley material is moved to the 512 textures whether it holds
		// the full or the "_LQ" version. In every other range, the 512 textures are swapped back
		// to the full ones unless the device is flagged low-memory.
		if(rangeMaterials != null)
			if ( GlobalControl.CURRENTACTIVEEVENT.rangeMode == GameMode.MarksmanRange )
			{
				// check if we are upgrading to HD or LQ
				if(rangeMaterials[0].mainTexture.name == "Map_DefaultRange_01" || rangeMaterials[0].mainTexture.name == "Map_DefaultRange_01_LQ")
				{
					// This MUST use Resources because the files are too large to store in bundles
					// Bundled files max out 65535 number value for the index. Resource.Load works fine.
					rangeMaterials[0].mainTexture = (Texture)Resources.Load("RangeTextures/Map_DefaultRange_01_512");
					rangeMaterials[0].SetTexture("_LightMap", (Texture)Resources.Load("RangeTextures/Map_DefaultRange_LightMap_512"));
				}
								
				// force LOW QUALITY textures for Marksman Range without a textureBundle
				if(GlobalControl.LOWMEMORYDEVICE)
				{
					// On low-memory devices the exterior range material is also forced onto its
					// "_LQ" textures, loaded straight from Resources.
					Material selectedMat = (Material)Resources.Load("RangeTextures/Materials/Default_Range_Exterior");
					selectedMat.mainTexture = (Texture)Resources.Load("RangeTextures/Map_DefaultRange_03_LQ");
					selectedMat.SetTexture("_LightMap", (Texture)Resources.Load("RangeTextures/Map_DefaultRange_02_LQ"));	
				}				
			}
			else
			{
				// force LOW MEMORY Textures for all other ranges
				if(rangeMaterials[0].mainTexture.name == "Map_DefaultRange_01_512" && !GlobalControl.LOWMEMORYDEVICE)
				{
					// This MUST use Resources because the files are too large to store in bundles
					// Bundled files max out 65535 number value for the index. Resource.Load works fine.
					rangeMaterials[0].mainTexture = (Texture)Resources.Load("RangeTextures/Map_DefaultRange_01");
					// This branch fires only when the 512 texture is present, so ranges already on
					// the full or "_LQ" textures are left alone.
					rangeMaterials[0].SetTexture("_LightMap", (Texture)Resources.Load("RangeTextures/Map_DefaultRange_LightMap"));
				}				
			}
	}
	
	
	/// <summary>
	/// Reads texture names from the range materials, so it first restores fallback textures when
	/// the main texture is missing; otherwise the name lookups below would have no texture to read.
	/// </summary>
	public virtual void CheckTextureQuality()
	{
		if (!rangeMaterials[0].GetTexture("_MainTex"))
		{
			ResetRangeMaterial();
		}

		if ( degradeQuality )
		{
			// Degrade pass: for each material not yet on "_LQ", it loads RangeTextures/<name>_LQ
			// for both the main texture and the "_LightMap" slot. This needs a lightmap already
			// assigned, because its name is read from the material.
			for ( i20 = 0; i20 < rangeMaterials.Length; i20++ )
			{
				if ( !rangeMaterials[i20].GetTexture("_MainTex").name.Contains(lowQualitySuffix) )
				{
					rangeMaterials[i20].mainTexture = (Texture)((Texture2D)Resources.Load("RangeTextures/" + rangeMaterials[i20].mainTexture.name + lowQualitySuffix, typeof(Texture2D)));
					rangeMaterials[i20].SetTexture("_LightMap", (Texture)((Texture2D)Resources.Load("RangeTextures/" + rangeMaterials[i20].GetTexture("_LightMap").name + lowQualitySuffix, typeof(Texture2D))));
					print("CheckTextureQuality(): Textures degraded.");
				}
			}
		}
		else
		{
			for ( i20 = 0; i20 < rangeMaterials.Length; i20++ )
			{
				if ( rangeMaterials[i20].GetTexture("_MainTex").name.Contains(lowQualitySuffix) )
				{
					// Upgrade pass: the suffix is taken off the end of the name. For example,
					// "Simple_Shooting_Alley_DIF_LQ" (28 characters) minus 3 gives
					// "Simple_Shooting_Alley_DIF". This assumes "_LQ" ends the name, even though
					// the check above matches it anywhere.
					mTexture = rangeMaterials[i20].mainTexture.name.Substring(0, rangeMaterials[i20].GetTexture("_MainTex").name.Length - lowQualitySuffix.Length);
					oTexture = rangeMaterials[i20].GetTexture("_LightMap").name.Substring(0, rangeMaterials[i20].GetTexture("_LightMap").name.Length - lowQualitySuffix.Length);
					// Full textures come only from the range texture bundle; when it is not
					// loaded, the material stays on its "_LQ" textures and a warning is logged.
					if (GlobalControl.SELFREFERENCE.rangeTextureBundle)
					{
						rangeMaterials[i20].mainTexture = GlobalControl.SELFREFERENCE.rangeTextureBundle.LoadAsset<Texture2D>(mTexture);
						rangeMaterials[i20].SetTexture("_LightMap", GlobalControl.SELFREFERENCE.rangeTextureBundle.LoadAsset<Texture2D>(oTexture));
					}
					else
					{
						Debug.LogWarning(" Skipping the texture Upgrade when we actually need it");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only element 0 is reset. Both fallbacks are "_LQ" textures, so a later upgrade pass can
	/// recognise them and strip the suffix.
	/// </summary>
	public virtual void ResetRangeMaterial()
	{		
		rangeMaterials[0].mainTexture = (Texture)((Texture2D)Resources.Load("RangeTextures/Simple_Shooting_Alley_DIF_LQ", typeof(Texture2D)));
		rangeMaterials[0].SetTexture("_LightMap", (Texture)((Texture2D)Resources.Load("RangeTextures/Simple_Shooting_Alley_LM_LQ", typeof(Texture2D))));
	}
	
	//ON SCREEN SIMULATOR SHOWCASE
	public virtual void CheckShowcaseTextureQuality()
	{
	}
	
	/// <summary>
	/// This function is to correct the textures on a material if
	/// the asset bundle failed to retain the proper material <=> texture assignments
	/// </summary>
	public virtual bool ResetTextures(Material materialToCheck)
	{
		// Repairs the first camouflage setting whose camoMaterial equals the material's name. It
		// returns true only when both the diffuse and the specular texture were found, and false
		// when no setting matches or either texture is missing; a texture that was found stays
		// assigned even when the result is false.
		bool bundleOverride = GlobalControl.GetBundleOverrideSetting();
		Debug.LogWarning("ERROR ERROR ERROR ERROR ERROR, we dont have the textures correct in our material, bundleOverride is " + bundleOverride);

		Debug.LogWarning(" Texture Missing From Material " + materialToCheck.name + " Attempting Fix Now");
		
		foreach( CamouflageSetting camosetting in GlobalControl.CAMOUFLAGESETTINGS )
		{
				if( camosetting.camoMaterial == materialToCheck.name)
				{
					Debug.Log( " Material Found, Fixing now");

					// DIFFUSE TEXTURE
					Texture2D newDiffuseTex = null;
					string texDiffPath = null;
					if (bundleOverride)
					{
						// Override builds the dev path "<diffuseName>_LQ.png". On the bundle path
						// texDiffPath stays null, so a miss there logs an empty path.
						texDiffPath = "Assets/DevResources/LowQualityGunTextures/" + camosetting.diffuseName + lowQualitySuffix + ".png";
						newDiffuseTex = (Texture2D)Resources.LoadAssetAtPath(texDiffPath, typeof(Texture2D));
					}
					else
					{
						// First we check for the "low quality" version of the texture
						newDiffuseTex = GlobalControl.weaponBundle.LoadAsset<Texture2D>(camosetting.diffuseName+lowQualitySuffix);
						// If no low quality version is exists, we check for the standard name (legacy support)
						if (!newDiffuseTex)
						{
							newDiffuseTex = GlobalControl.weaponBundle.LoadAsset<Texture2D>(camosetting.diffuseName);
						}
					}
						
					if (newDiffuseTex) 
					{
						materialToCheck.SetTexture("_MainTex", newDiffuseTex);
					}
					else
					{
						Debug.LogWarning(" No Diffuse Texture found at this path: " + texDiffPath);						
					}
					
					// SPECULAR TEXTURE
					Texture2D newSpecTex = null;
					string texSpecPath = null;
					if (bundleOverride)
					{
						texSpecPath = "Assets/DevResources/LowQualityGunTextures/" + camosetting.specularName + lowQualitySuffix + ".png";
						newSpecTex = (Texture2D)Resources.LoadAssetAtPath(texSpecPath, typeof(Texture2D));
					}
					else
					{
						// First we check for the "low quality" version of the texture
						newSpecTex = GlobalControl.weaponBundle.LoadAsset<Texture2D>(camosetting.specularName+lowQualitySuffix);
						// If no low quality version is exists, we check for the standard name (legacy support)
						if (!newSpecTex)
						{
							newSpecTex = GlobalControl.weaponBundle.LoadAsset<Texture2D>(camosetting.specularName);
						}	
					}
					
					if ( newSpecTex ) 
					{
						materialToCheck.SetTexture("_SpecTex", newSpecTex);
					}
					else
					{
						Debug.LogWarning(" No Specular Texture found at this path: " + texSpecPath);						
					}
					
					// The method returns inside the first matching setting, so any later setting
					// with the same material name is never tried.
					if( newDiffuseTex && newSpecTex )
					{
						Debug.LogWarning(" Fix is complete and I think it may even work ");
						return true;
					}
					else
					{
						Debug.LogWarning("one of these is null -> diffTex: " + newDiffuseTex + " || SpecTex: " + newSpecTex + " ||" );
						return false;
					}
				}
				
		}
		
		Debug.LogWarning(" Fix did not work properly, Such Sad");
		return false;
	}
	
	/// <summary>
	/// Coroutine started by CheckGunMaterials. It repairs missing textures, picks the shader for
	/// the reflection setting, zeroes the camo blend in the Dealer, then swaps textures for the
	/// quality flag. When upgrading, it waits for the weapon's texture bundle to load before
	/// reading from it.
	/// </summary>
	public virtual IEnumerator CheckGunTextures(Material materialToCheck)
	{
		string texPath = "";
		bool isOverriding = GlobalControl.GetBundleOverrideSetting();
		
		// if either texture has been removed, re-set the shader with the textures
		if ( !materialToCheck.GetTexture("_MainTex") || !materialToCheck.GetTexture("_SpecTex") )
		{
			// If either texture slot is empty and the repair fails, the coroutine stops before the
			// shader switch, so the later steps never read a missing texture.
			if(!ResetTextures(materialToCheck))
			{
				Debug.Log("REturiung from CheckGunTextures, due to RestTexture malfunction");
				yield break; // yield break in IEnum is the same as return
			}		
		}
		
		// FORCE the Unity 5 Shader always
		if ( GlobalControl.USEREFLECTIONSHADERS ) {
			// With reflection shaders, any shader other than GunShader is replaced. Without them,
			// only GunShader is swapped back: to the camo ExtSpec variant when the material has a
			// "_CamoTex", otherwise to the normal one.
			if (materialToCheck.shader.name != "Custom/GunShader")
			{
				Debug.Log(" Switch the shader now to GunShader");
				materialToCheck.shader = Shader.Find("Custom/GunShader");
			}
		}  
		else {
			if( materialToCheck.shader.name == "Custom/GunShader" )
			{
				Debug.LogWarning(" Switch the shader now to ExtSpec Legacy ( possibly Camo )");
				
				if(materialToCheck.GetTexture("_CamoTex") != null)
					materialToCheck.shader = Shader.Find("Custom/WeaponShader_Camo_ExtSpec");
				else
					materialToCheck.shader = Shader.Find("Custom/WeaponShader_Normal_ExtSpec");
			}
		}
		
		// In the Dealer mode, camo materials get "_Blend" 0.
		if ( GlobalControl.CURRENTGAMEMODE == GameMode.Dealer && (materialToCheck.GetTexture("_CamoTex") != null) ) {
			materialToCheck.SetFloat("_Blend", 0);
		}
		if (degradeQuality)
		{
			if ( !((Texture2D)materialToCheck.GetTexture("_MainTex")).name.Contains(lowQualitySuffix) )
			{
				// Degrade: "_LQ" is appended to the current diffuse name, and that texture is
				// loaded from the dev LowQualityGunTextures folder or from the weapon bundle.
				texPath = ((Texture2D)materialToCheck.GetTexture("_MainTex")).name + lowQualitySuffix;
				if ( isOverriding )
				{
					materialToCheck.SetTexture("_MainTex", (Texture2D)Resources.LoadAssetAtPath("Assets/DevResources/LowQualityGunTextures/" + texPath + ".png", typeof(Texture2D)));
				}
				else
				{
					materialToCheck.SetTexture("_MainTex", GlobalControl.weaponBundle.LoadAsset<Texture2D>(texPath));
				}
				if ( ((Texture2D)materialToCheck.GetTexture("_SpecTex")).name != null )
				{
					texPath = ((Texture2D)materialToCheck.GetTexture("_SpecTex")).name + lowQualitySuffix;
					if ( isOverriding )
					{				
						materialToCheck.SetTexture("_MainTex", (Texture2D)Resources.LoadAssetAtPath("Assets/DevResources/LowQualityGunTextures/" + texPath + ".png", typeof(Texture2D)));
					}
					else
					{
						materialToCheck.SetTexture("_MainTex", (Texture2D)GlobalControl.weaponBundle.LoadAsset<Texture2D>(texPath));
					}
				}
				if ( GlobalControl.debugDisplay ) {
					print("CheckGunTextures(): Material " + materialToCheck.name + " has successfully degraded");
				}
			}
		}
		else
		{
			if ( ((Texture2D)materialToCheck.GetTexture("_MainTex")).name.Contains(lowQualitySuffix) )
			{
				// The upgrade waits until LoadTextureBundle has finished for currentWeapon, so
				// that textureBundle holds the full-resolution textures loaded below.
				yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadTextureBundle(currentWeapon));
				// Removes the trailing "_LQ" to get the full texture name, e.g. "Gun_D_LQ" becomes
				// "Gun_D".
				mTexture = (((Texture2D)materialToCheck.GetTexture("_MainTex")).name).Substring(0, ((Texture2D)materialToCheck.GetTexture("_MainTex")).name.Length - lowQualitySuffix.Length);
				
				if (isOverriding) {
					// Override reads the full texture from
					// "Assets/DevResources/<packPath>/_Texture/<name>.png", which needs
					// currentWeapon to have been set by a weapon check.
					materialToCheck.SetTexture("_MainTex", (Texture2D)Resources.LoadAssetAtPath("Assets/DevResources/" + currentWeapon.packPath + "/_Texture/" + mTexture + ".png", typeof(Texture2D)));
				}
				else {
					materialToCheck.SetTexture("_MainTex", (Texture2D)GlobalControl.textureBundle.LoadAsset<Texture2D>(mTexture));
				}
				if ( ((Texture2D)materialToCheck.GetTexture("_SpecTex")).name != null )
				{
					// The specular texture is stripped and reloaded the same way; it assumes the
					// specular name also ends in "_LQ" whenever the diffuse name does.
					oTexture = (((Texture2D)materialToCheck.GetTexture("_SpecTex")).name).Substring(0, ((Texture2D)materialToCheck.GetTexture("_SpecTex")).name.Length - lowQualitySuffix.Length);
					if (isOverriding) {
						materialToCheck.SetTexture("_SpecTex", (Texture2D)Resources.LoadAssetAtPath("Assets/DevResources/" + currentWeapon.packPath + "/_Texture/" + oTexture + ".png", typeof(Texture2D)));
					}
					else {
						materialToCheck.SetTexture("_SpecTex", (Texture2D)GlobalControl.textureBundle.LoadAsset<Texture2D>(oTexture));
					}
				}
				if ( GlobalControl.debugDisplay ) {
					print("CheckGunTextures(): Material " + materialToCheck.name + " has successfully upgraded.");
				}
			}
		}
		yield return null;
	}
	
	public virtual void CheckGunMaterials(Material materialToCheck, bool isAttachment)
	{
		// Attachments keep Custom/WeaponShader_Normal_IntSpec as their high-quality shader, and
		// guns keep Custom/GunShader.
		if (isAttachment) {
			hqShaderName = "Custom/WeaponShader_Normal_IntSpec";
		} else {
			hqShaderName = "Custom/GunShader";
		}
		// Only the two known shaders are swapped: the high-quality one becomes vertex-lit when
		// degrading, and vertex-lit goes back to high quality otherwise. Any other shader is left
		// as it is.
		if ( degradeQuality )
		{
			if ( materialToCheck.shader.name == hqShaderName )
			{
				materialToCheck.shader = Shader.Find("Custom/WeaponVertexLit");
			}
		}
		else
		{
			if ( materialToCheck.shader.name == "Custom/WeaponVertexLit" )
			{
				materialToCheck.shader = Shader.Find(hqShaderName);
			}
		}
			
		// loading the gun textures
		if ( !isAttachment ) {
			StartCoroutine(CheckGunTextures(materialToCheck));
		}
	}
	
	/// <summary>
	/// Switches the Case_Dif material between StoreScene/Case_Dif and Case_Dif_LQ. It returns early
	/// when the current texture already matches the flag: "_LQ" with degrade set, or full with
	/// degrade cleared.
	/// </summary>
	public virtual void CheckCaseMaterials()
	{
		string lqSuffix = "_LQ";
		Material rightCaseMat = (Material)(Resources.Load("Materials/Case_Dif", typeof(Material)));
		string texPath = null;
		if ( rightCaseMat.mainTexture.name.Contains(lqSuffix) )
		{
			if ( degradeQuality )
				return;
			texPath = "Case_Dif";
		}
		else
		{
			if ( degradeQuality )
				texPath = "Case_Dif" + lqSuffix;
			else
				return;
		}
		rightCaseMat.mainTexture = (Texture2D)(Resources.Load("StoreScene/" + texPath, typeof(Texture2D)));
	}
	
	/// <summary>
	/// Switches the crate material between StoreScene/CrateDiff and CrateDiff_LQ in the same way,
	/// returning early when the texture already matches degradeQuality.
	/// </summary>
	public virtual void CheckCrateMaterials()
	{
		string lqSuffix = "_LQ";
		Material crateMat = (Material)(Resources.Load("Materials/CrateDiff", typeof(Material)));
		string texPath = null;
		if ( crateMat.mainTexture.name.Contains(lqSuffix) )
		{
			if ( degradeQuality )
				return;
			texPath = "CrateDiff";
		}
		else
		{
			if ( degradeQuality )
				texPath = "CrateDiff" + lqSuffix;
			else
				return;
		}
		crateMat.mainTexture = (Texture2D)(Resources.Load("StoreScene/" + texPath, typeof(Texture2D)));
	}

	/// <summary>
	/// Returns true only for a material that exists and whose shader is Unity's error shader or has
	/// an empty name. A null material is logged and returns false, and the shader is never changed
	/// here.
	/// </summary>
	public virtual bool CheckShader(Material material)
	{
		bool defaulted = false;
		if ( material )
		{
			string shaderName = material.shader.name;
			// A few new failsafes we are checking for invalid shaders
			if (shaderName == "Hidden/InternalErrorShader" || string.IsNullOrEmpty(shaderName))
			{
				Debug.LogWarning("Loading default shader");
				
				// Returns a boolean to indicate to whatever function called it
				// that the material has an invalid shader
				defaulted = true;
			}
		}
		else
		{
			Debug.LogWarning(" NULL MATERIAL");
		}
		return defaulted;
	}

	/// <summary>
	/// Iterating a Transform visits only direct children. The first child whose name contains
	/// "Foam" gets the case-foam material and the loop stops, so deeper or later foam objects are
	/// left as they are.
	/// </summary>
	public virtual void CheckFoamObject(GameObject foam)
	{
		if ( foam )
		{
			foreach (Transform child in foam.transform)
			{
				if ( GlobalControl.debugDisplay ) {
					Debug.Log("Child name is " + child.name);
				}
				if ( !child.name.Contains("Foam") )
					continue;
				// Assigning .material, unlike .sharedMaterial, gives this renderer its own copy of
				// the loaded material.
				child.GetComponent<Renderer>().material = (Material)(Resources.Load("StoreScene/Foam/Materials/Case_Foam_Bottom_Dif", typeof(Material)));
				break;
			}
		}
		else
		{
			Debug.LogWarning("NULL GAMEOBJECT");
		}
	}
	
	/// <summary>
	/// Skipped under the bundle override or when the weapon has no extra material info.
	/// materialName and materialShader are parallel arrays read at the same index, so
	/// materialShader must be at least as long as materialName.
	/// </summary>
	public virtual void CheckAdditionalMaterials(Weapon weaponToLoad, bool isCaseBundle)
	{
		AdditionalMaterialInfo matInfo = weaponToLoad.materialInfo;
		Material additionalMaterial = null;
		if ( ((matInfo != null) && !GlobalControl.GetBundleOverrideSetting()) )
		{
			for ( int j=0; j < matInfo.materialName.Length; j++ )
			{
				if ( isCaseBundle )
				{
					additionalMaterial = (Material)(GlobalControl.caseWeaponBundle.LoadAsset<Material>(matInfo.materialName[j]));
				}
				else
				{
					additionalMaterial = (Material)(GlobalControl.weaponBundle.LoadAsset<Material>(matInfo.materialName[j]));
				}
				if ( additionalMaterial )
				{
					// Each material found gets its listed shader first, because the cubemap update
					// below only acts on the two GunShader names.
					additionalMaterial.shader = Shader.Find(matInfo.materialShader[j]);
					Debug.Log(" Updating Shader for " + weaponToLoad.nameOfItem + " with Material " + matInfo.materialName[j] + " and the shader us now " + matInfo.materialShader[j]);
					UpdateMaterialCubemap(additionalMaterial, GetCubemap());
				}
			}
		}
		else if ( GlobalControl.debugDisplay ) {
			Debug.Log(" No Additional Material to Load for " + weaponToLoad.nameOfItem);
		}
	}
	
	/// <summary>
	/// Builds "Cubemap_" + a base name + an optional "_Night" and loads it from Resources/Cubemaps.
	/// For example, ladderPack 2 during a night event gives "Cubemap_Allied_Night".
	/// </summary>
	public virtual Texture2D GetCubemap()
	{
		// in case we can't find the right cubemap
		string cubeMapPath = string.Empty;
		string nightCubemap = string.Empty;

		if ( GlobalControl.debugDisplay ) {
			Debug.Log(" Updating Cubemap with GlobalControl.CURRENTGAMEMODE " + GlobalControl.CURRENTGAMEMODE + " GlobalControl.SHOWCASEMODE " + GlobalControl.SHOWCASEMODE);
		}
		switch (GlobalControl.CURRENTGAMEMODE)
		{
			case GameMode.Menu:
				cubeMapPath = "SimTestChamber";
				break;
			case GameMode.Simulator:
				switch (GlobalControl.SHOWCASEMODE)
				{
					case ShowcaseMode.Lobby:
					case ShowcaseMode.Animated:
					case ShowcaseMode.Photo:
					case ShowcaseMode.NoShowcase:
					case ShowcaseMode.Simulator:
						// In the Simulator, a nonzero live-fire background picks SimTestChamber
						// and zero picks SimSphere; every listed showcase mode is treated the
						// same.
						cubeMapPath = GlobalControl.SIMULATOR_LIVEFIREBACKGROUND != 0 ? "SimTestChamber" : "SimSphere";
						break;
					default:
						cubeMapPath = "SimTestChamber";
						break;
				}
				break;
			case GameMode.SimpleRange:
			case GameMode.ActionRange:
			case GameMode.MarksmanRange:
			case GameMode.Zombie:
			case GameMode.ShootingAlley:
			case GameMode.SideshowRange:
			case GameMode.ChallengeRange:
			case GameMode.MultiTargetRange:
				// With no active ladder the switch sees -1 and falls to Default, the same cubemap
				// ladderPack 1 gives.
				switch (GlobalControl.CURRENTACTIVELADDER != null ? GlobalControl.CURRENTACTIVELADDER.ladderPack : -1)
				{
					case 0:
						cubeMapPath = "ShootingAlley";
						break;
					case 1:
						cubeMapPath = "Default";
						break;
					case 2:
						cubeMapPath = "Allied";
						break;
					default:
						cubeMapPath = "Default";
						break;
				}
				
				// Check to see if we need the night cubemap
				if( GlobalControl.CURRENTACTIVELADDER != null )
				{
					if( GlobalControl.CURRENTACTIVELADDER.ladderNightEvents != null )
					{
						for( i20=0; i20 < GlobalControl.CURRENTACTIVELADDER.ladderNightEvents.Length; i20++ )
						{
							// Night applies when the active event's list index appears in the
							// ladder's night list; the loop runs to the end, so duplicates only
							// set "_Night" again.
							if( GlobalControl.CURRENTACTIVEEVENT.eventListIndex == GlobalControl.CURRENTACTIVELADDER.ladderNightEvents[i20] )
							{
								Debug.LogWarning("Night Mode Cubemap required");
								nightCubemap = "_Night";
							}
						}
					}
				}
				else
				{
					Debug.Log("Skipping cubemap Night mode check due to irregular (non-ladder) event");
				}
				
				break;
			case GameMode.Dealer:
				cubeMapPath = "Dealer";
				break;
			default:
				cubeMapPath = "SimTestChamber";
				break;
		}
		
		// add in the night addition to the cubemap name
		cubeMapPath = cubeMapPath + nightCubemap;
		
		// Only the last cubemap is cached. If the load below returns null, the cache is cleared
		// and the next call tries Resources again.
		if ( cachedCubemap != null && cachedCubemap.name == "Cubemap_" + cubeMapPath )
		{
			if ( GlobalControl.debugDisplay ) {
				Debug.Log(" using cached cubemap ");
			}
			return cachedCubemap;
		}
	
		Texture2D cubemap = (Texture2D)(Resources.Load("Cubemaps/Cubemap_" + cubeMapPath));
		cachedCubemap = cubemap;
		
		if ( GlobalControl.debugDisplay ) {
			Debug.Log(" Using Cubemap " + cubeMapPath);
		}
		return cubemap;
	}
	
	// DO NOT MODIFY THIS THIS THIS THIS THIS THIS THIS THIS THIS THIS
	// This functions must remain the same in both projects. It is used
	// for media projects where the game will be loaded from packages,
	// rather than prefabs or resource bundles.
	public virtual void UpdateCubemaps()
	{
		// Does nothing unless reflection shaders are on. It updates the active gun's camo material
		// from Resources, then every gun-shader renderer under the "Z_Weapon" object, when that
		// object exists.
		if ( !GlobalControl.USEREFLECTIONSHADERS ) {
			return;
		}
		Texture2D cubemap = GetCubemap();
		if ( !cubemap ) {
			Debug.LogWarning("Didn't return a valid cubemap");
			return;
		}
		Weapon activeGun = GlobalControl.ACTIVEWEAPON;
		CamouflageSetting camoSetting = null;
		Material currentGunMaterial = null;
		Debug.LogWarning(" If this next check for materials fails it should be removed from the codebase");
		
		// The camouflage table is keyed by the weapon's shortNameOfItem; a weapon missing from it
		// leaves the material null, so only the warning below fires.
		if ( activeGun != null )
			camoSetting = (CamouflageSetting)GlobalControl.camouflagesettingsTable[activeGun.shortNameOfItem];
		
		if ( camoSetting != null )
			currentGunMaterial = (Material)(Resources.Load("Guns/" + activeGun.packPath + "/Materials/" + camoSetting.camoMaterial));
		if ( GlobalControl.debugDisplay ) {
			Debug.Log(" Material will be " + currentGunMaterial);
		}
		
		if ( currentGunMaterial )
		{
			currentGunMaterial.SetTexture("_ReflTex", cubemap);
			currentGunMaterial.SetMatrix("_Rotation", matrix);
		}
		else
		{
			Debug.LogWarning(" failed to find/update texture");
		}
		// The renderer pass below still runs when the Resources material was not found.
		GameObject foundgun = GameObject.Find("Z_Weapon");
		if ( !foundgun )
			return;
		
		UpdateSpecificCubemap(foundgun);
	}
	
	// DO NOT MODIFY THIS THIS THIS THIS THIS THIS THIS THIS THIS THIS
	// This functions must remain the same in both projects. It is used
	// for media projects where the game will be loaded from packages,
	// rather than prefabs or resource bundles.
	public virtual void UpdateSpecificCubemap(GameObject parentObject)
	{
		UpdateSpecificCubemap(parentObject, GetCubemap());
	}
	
	public virtual void UpdateSpecificCubemap(GameObject parentObject, Texture2D suppliedCubemap)
	{
		// A null cubemap argument falls back to GetCubemap, so the single-argument overload can
		// end up loading the cubemap twice.
		if ( !GlobalControl.USEREFLECTIONSHADERS ) {
			return;
		}
		Debug.Log(" Updating Specific Cubemap on Object " + parentObject.name);
		
		Texture2D suppliedOrFoundCubemap = null;
		if ( suppliedCubemap ) {
			Debug.Log(" Setting Cubemap manually to " + suppliedCubemap.name);
			suppliedOrFoundCubemap = suppliedCubemap;
		}
		else  {
			suppliedOrFoundCubemap = GetCubemap();
		}
		if ( !suppliedOrFoundCubemap ) {
			Debug.LogWarning("Didn't return a valid cubemap");
			return;
		}
		Renderer[] gunRenderers = parentObject.GetComponentsInChildren<Renderer>() as Renderer[];
		if ( GlobalControl.debugDisplay && gunRenderers != null ) {
			Debug.Log(" We have " + gunRenderers.Length + " renderers");
		}
		for ( int j=0; j < gunRenderers.Length; j++ )
		{
			Renderer gunRenderer = gunRenderers[j];
			// Through sharedMaterial the cubemap and rotation reach every renderer that shares
			// that material, not only the ones under this parent.
			Material thisMaterial = gunRenderer.sharedMaterial;
			if ( thisMaterial && thisMaterial.shader )
			{
				if ( GlobalControl.debugDisplay ) {
					Debug.Log(" Setting " + thisMaterial.name + " rotation and cubemap it's shader is " + thisMaterial.shader.name);
				}
				// Only the two GunShader variants receive "_ReflTex" and "_Rotation"; all other
				// materials are skipped.
				if ( thisMaterial.shader.name == "Custom/GunShader_Camo" || thisMaterial.shader.name == "Custom/GunShader" )
				{
					thisMaterial.SetTexture("_ReflTex", (Texture)suppliedOrFoundCubemap);
					thisMaterial.SetMatrix("_Rotation", matrix);
					if ( GlobalControl.debugDisplay ) {
						Debug.Log(" The spec boost on this material " + thisMaterial.name + " is  " + thisMaterial.GetFloat("_SpecBoost"));
					}
				}
			}
		}
	}
	
	// DO NOT MODIFY THIS THIS THIS THIS THIS THIS THIS THIS THIS THIS
	// This functions must remain the same in both projects. It is used
	// for media projects where the game will be loaded from packages,
	// rather than prefabs or resource bundles.
	public virtual void UpdateMaterialCubemap(Material thisMaterial, Texture2D suppliedCubemap)
	{
		// The single-material form of the update above: a null material returns silently, and a
		// null cubemap falls back to GetCubemap.
		if ( !thisMaterial ) {
			return;
		}
		Debug.Log(" Updating Specific Cubemap on Material " + thisMaterial.name);
		
		Texture2D suppliedOrFoundCubemap = null;
		if ( suppliedCubemap ) {
			Debug.Log(" Setting Cubemap manually to " + suppliedCubemap.name);
			suppliedOrFoundCubemap = suppliedCubemap;
		}
		else {
			suppliedOrFoundCubemap = GetCubemap();
		}
		if ( !suppliedOrFoundCubemap ) {
			Debug.LogWarning("Didn't return a valid cubemap");
			return;
		}
		if ( thisMaterial.shader )
		{
			Debug.Log(" Setting " + thisMaterial.name + " rotation and cubemap it's shader is " + thisMaterial.shader.name);
			if ( thisMaterial.shader.name == "Custom/GunShader_Camo" || thisMaterial.shader.name == "Custom/GunShader" )
			{
				thisMaterial.SetTexture("_ReflTex", (Texture)suppliedOrFoundCubemap);
				thisMaterial.SetMatrix("_Rotation", matrix);
				Debug.Log(" The spec boost on this material " + thisMaterial.name + " is  " + thisMaterial.GetFloat("_SpecBoost"));
			}
		}
	}
	
	/// <summary>
	/// Awake calls this method once; it has to run again if the reflection setting changes, or the
	/// two shader fields keep the old choice. With reflections on, both fields point at GunShader.
	/// </summary>
	public virtual void UpdateReflectionShaderPreferences()
	{
		if ( GlobalControl.USEREFLECTIONSHADERS )
		{
			weaponShader = Shader.Find("Custom/GunShader");
			camouflageShader = Shader.Find("Custom/GunShader");
		}
		else
		{
			weaponShader = Shader.Find("Custom/WeaponShader_Normal_ExtSpec");
			camouflageShader = Shader.Find("Custom/WeaponShader_Camo_ExtSpec");
		}
		return;
	}
	
	public virtual void Main()
	{
	}
}
