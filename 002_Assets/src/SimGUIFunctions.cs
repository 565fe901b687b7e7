/*
 * Discovers a weapon's attachment points in the scene when it wakes, builds one indicator per
 * point, and then carries out the player's choices on them: attaching, swapping, removing and
 * previewing attachments and upgrades, barrel-length changes, deploy state and camouflage.
 * Selection state is shared by most methods. SetAttachmentIndex, SetUpgradeAttachmentIndex and the
 * search helpers set activeAttachPointIndex, activeUpgradePointIndex and
 * activeAttachmentConnectionType. SetRequestedAttachment must set requestedAttachment before
 * HandleAttachment or AddAttachment run. Indices 0, 1 and 2 of attachIndicators are always the
 * stock, barrel and magazine slots, and the array stays index-aligned with weaponConfig.railNames
 * and railAttachmentNames, which these methods keep writing. A preview caches and hides the
 * current item, spawns a temporary one with a pulsing material, and CleanupAttachmentPreview
 * restores the hidden item.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public partial class SimGUIFunctions : MonoBehaviour
{
	/// <summary>
	/// The attachment the next HandleAttachment, AddAttachment or AdjustBarrelLength call acts on.
	/// SetRequestedAttachment sets it, and those methods read it without a null check, so it must
	/// be set first.
	/// </summary>
	private Attachment requestedAttachment;

	/// <summary>
	/// Kind of point currently selected. Upgrade means activeUpgradePointIndex names the selection;
	/// every other value means activeAttachPointIndex does. CheckIfAttachmentMatchesRail compares
	/// against it.
	/// </summary>
	private AttachmentConnectionType activeAttachmentConnectionType = AttachmentConnectionType.None;

	/// <summary>
	/// Index into attachIndicators of the selected point; -1 means nothing has been selected yet.
	/// SetAttachmentIndex leaves it unchanged when the hit object matches no indicator.
	/// </summary>
	private int activeAttachPointIndex = -1;

	/// <summary>
	/// Index into upgradeIndicators of the selected upgrade point. It starts at 0, so
	/// SetFirstRailOfType(Upgrade) falls back to the first point.
	/// </summary>
	private int activeUpgradePointIndex;

	/// <summary>
	/// Slot 0 is the stock, slot 1 the barrel and slot 2 the magazine; any of them is null when the
	/// weapon lacks that point. Generic rails follow from index 3, and AddNewIndicators appends
	/// rails that upgrades bring. Positions must match weaponConfig.railNames and
	/// railAttachmentNames, because the same index is used to write both.
	/// </summary>
	private AttachmentIndicator[] attachIndicators;

	/// <summary>
	/// Allocated only when UpgradePoint-tagged objects exist, so every access is guarded by
	/// weaponHasUpgrades.
	/// </summary>
	private UpgradeIndicator[] upgradeIndicators;

	private bool weaponHasUpgrades;

	/// <summary>
	/// True when the magazine point has no M_Magazine children; all renderer toggling of
	/// nativeMagazineLevels is then skipped, since the array is empty.
	/// </summary>
	private bool magazineOverride;

	private Vector3 magazineRotationOffset = Vector3.zero;

	public StorageManager.WeaponConfig weaponConfig;

	public StorageManager storageManager;

	public GlobalControl globalControl;

	private MenuInterface menuInterface;

	/// <summary>
	/// Names of the attach points, kept parallel to attachIndicators and assigned to
	/// weaponConfig.railNames after rails are added or removed.
	/// </summary>
	private string[] attachPointNames;

	private string[] attachmentNames;

	public bool hasNativeStock;

	/// <summary>
	/// True while the built-in stock is shown. RegisterNativeStock and a Native stock attach set
	/// it, RemoveAttachment clears it. While it is set, CheckIfRailFree reports the stock slot as
	/// taken.
	/// </summary>
	private bool nativeStockActive;

	private GameObject nativeStockRoot;

	public bool hasNativeMagazine;

	private bool nativeMagazineActive;

	/// <summary>
	/// Objects of the M_Magazine children of the magazine point, in hierarchy order. AddAttachment
	/// chooses which renderer to enable, index 0 to 3, for the native magazine variants.
	/// </summary>
	public GameObject[] nativeMagazineLevels;

	public bool hasBarrelExtensions;

	/// <summary>
	/// Index into barrelExtensions of the extension shown; -1 means none has been shown yet, so no
	/// previous one needs hiding.
	/// </summary>
	public int activeBarrelLevel = -1;

	/// <summary>
	/// Index in weaponConfig.customComponents of the first entry containing "BarrelLevel". It stays
	/// 0 when no entry matches.
	/// </summary>
	public int configBarrelRef;

	public BarrelExtension[] barrelExtensions;

	/// <summary>
	/// Copy of the active extension's barrelOffset, set when the barrel level changes.
	/// </summary>
	public Vector3 barrelExtensionOffset = new Vector3(0f, 0f, 0f);

	public Transform barrelAttachmentTransform;

	public bool hasWarsawRail;

	public UpgradeIndicator warsawRailPoint;

	/// <summary>
	/// Found lazily by name the first time tutorial text is shown or set.
	/// </summary>
	private SpriteText tutorialDisplay;

	/// <summary>
	/// True in Simulator and Menu modes. When false, no colliders or indicator UI objects are
	/// created, so indCollider and indRoot stay unset on every indicator.
	/// </summary>
	private bool useSimControls = true;

	private bool weaponHasCompatibleStocks;

	public Attachment[] compatibleStocks;

	/// <summary>
	/// Base radius of the selection colliders. Awake may multiply it by 2.54, and AddNewIndicators
	/// rescales it by initialColliderObjectScale.
	/// </summary>
	private float colliderRadius = 0.13f;

	private Vector3 colliderOffset = new Vector3(0f, 0.06f, 0f);

	private float initialColliderObjectScale = 1f;

	/// <summary>
	/// While true, AddAttachment and AddUpgrade spawn a temporary previewItem and skip recording it
	/// on the indicator, in the config or in the weapon stats.
	/// </summary>
	public bool previewAttachment;

	/// <summary>
	/// Object hidden during a preview and shown again afterwards; previewResetNative marks it as a
	/// native stock or magazine.
	/// </summary>
	private GameObject previewResetItem;

	private bool previewResetNative;

	private GameObject previewItem;

	/// <summary>
	/// Connection type captured when the preview started. CachePreviewItem and
	/// SetActiveAttachmentVisibility branch on it rather than on the live selection.
	/// </summary>
	private AttachmentConnectionType previewType;

	private UpgradeIndicator previewUpgrade;

	public Transform rotationOverride;

	public bool didChangeConfig;

	/// <summary>
	/// Blend value passed to every CamoItem when a camouflage texture is applied.
	/// </summary>
	public float camoBlend;

	public float camoTiling;

	/// <summary>
	/// One entry per attached object that currently carries camouflage. RemoveCamoItem and
	/// UpdateAttachmentCamouflage rebuild or clear it.
	/// </summary>
	public CamoItem[] camoItems;

	/// <summary>
	/// Set when HandleAttachment removes an occupant before attaching; CheckForSwap reads it once
	/// and clears it.
	/// </summary>
	private bool attachmentRemoved;

	private Material[] previewMaterials;

	/// <summary>
	/// Indicator shown as selected last, reset to unselected by the next SetActiveIndicator.
	/// </summary>
	private Indicator previousSelection;

	/// <summary>
	/// Finds the weapon under Z_Weapon, sorts its PRail-tagged points into the three fixed slots
	/// and generic rails, and turns UpgradePoint-tagged points into upgrade indicators. In sim
	/// modes it adds sphere colliders and spawns indicator prefabs under UI-Master. It then orders
	/// the generic rails to match the saved config and fills pointUnlocked. Z_Weapon and its parent
	/// must exist, or the first Find fails.
	/// </summary>
	public virtual void Awake()
	{
		// Publishes this instance through a static so other components can reach the current
		// weapon's functions.
		GlobalControl.CURRENTSIMGUIFUNCTIONS = this;
		Transform transform = GameObject.Find("Z_Weapon").transform;
		Transform parent = transform.parent;
		GameObject gameObject = GameObject.Find("Z_RotationOverride");
		if ((bool)gameObject)
		{
			rotationOverride = gameObject.transform;
		}
		// If the weapon is scaled below 1 on x, or its parent's squared scale magnitude floors to
		// 3 or less, the radius is multiplied by 2.54 and the weapon scale is remembered. Example:
		// a parent at scale (1,1,1) has sqrMagnitude 3, so the branch runs; at (2,2,2) it is 12,
		// so it runs only if the weapon x scale is below 1.
		if (transform.localScale.x < 1f || Mathf.FloorToInt(parent.localScale.sqrMagnitude) <= 3)
		{
			colliderRadius *= 2.54f;
			initialColliderObjectScale = transform.localScale.x;
		}
		storageManager = GlobalControl.SELFREFERENCE.GetComponent(typeof(StorageManager)) as StorageManager;
		// Only Simulator and Menu keep sim controls. Every other mode also forces
		// previewAttachment off.
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.Simulator:
		case GameMode.Menu:
			useSimControls = true;
			break;
		default:
			previewAttachment = false;
			useSimControls = false;
			break;
		}
		int num = default(int);
		camoItems = new CamoItem[0];
		GameObject[] array = GameObject.FindGameObjectsWithTag("PRail");
		GameObject[] array2 = GameObject.FindGameObjectsWithTag("UpgradePoint");
		// array3 gathers generic rails, array4 upgrade points, array5 the stock, barrel and
		// magazine slots (null until found), and array6 compatible stock attachments.
		Array array3 = new Array();
		Array array4 = new Array();
		Transform[] array5 = new Transform[3];
		array5[0] = null;
		array5[1] = null;
		array5[2] = null;
		Array array6 = new Array();
		for (int num2 = 0; num2 < array.Length; num2++)
		{
			Transform transform2 = array[num2].transform;
			// Lower-casing makes the exact-name tests below case-insensitive.
			string value = transform2.name.ToLower();
			if (value == "a_stock")
			{
				// Each child with "A_" in its name names a compatible stock: the text after "A_"
				// up to the first space is its short name. Example: "A_Foo 2" becomes "Foo". The
				// child is renamed to "A_Foo" so AddAttachment can later find its marker by "A_"
				// plus the short name.
				foreach (Transform item in transform2)
				{
					if (item.name.Contains("A_"))
					{
						string text = item.name.Replace("A_", string.Empty);
						string[] array7 = text.Split(" "[0]);
						Attachment attachment = GlobalControl.FetchAttachment(array7[0]);
						if (attachment != null)
						{
							array6.Add(attachment);
						}
						item.name = "A_" + array7[0];
						// Set even when FetchAttachment finds no matching attachment, so the stock
						// slot can count as usable with an empty list.
						weaponHasCompatibleStocks = true;
					}
				}
				// The stock point goes only into slot 0 and skips the generic-rail list.
				array5[0] = transform2;
				continue;
			}
			if (value == "a_barrel")
			{
				array5[1] = transform2;
				barrelAttachmentTransform = array5[1];
				// Barrel extensions are children of A_BarrelExtensions whose names contain
				// "A_Barrel". They are used only if that object exists and has at least one child.
				GameObject gameObject2 = GameObject.Find("A_BarrelExtensions");
				if ((bool)gameObject2 && gameObject2.transform.childCount > 0)
				{
					hasBarrelExtensions = true;
					float num3 = 0f;
					Transform transform3 = gameObject2.transform.Find("A_SuppressorOffset");
					if ((bool)transform3)
					{
						// Z distance from the extensions root to its A_SuppressorOffset marker,
						// handed to each BarrelExtension. It stays 0 when the marker is absent.
						num3 = gameObject2.transform.position.z - transform3.position.z;
					}
					Array array8 = new Array();
					// Each extension is retagged PRail and hidden until AdjustBarrelLength shows
					// one. Hierarchy order decides its level index 0, 1 or 2.
					foreach (Transform item2 in gameObject2.transform)
					{
						if (item2.gameObject.name.Contains("A_Barrel"))
						{
							BarrelExtension barrelExtension = new BarrelExtension(item2, num3);
							item2.gameObject.tag = "PRail";
							array8.Add(barrelExtension);
							item2.gameObject.SetActive(false);
						}
					}
					barrelExtensions = (BarrelExtension[])array8.ToBuiltin(typeof(BarrelExtension));
					for (int num4 = 0; num4 < storageManager.weaponConfig.customComponents.Length; num4++)
					{
						if (storageManager.weaponConfig.customComponents[num4].Contains("BarrelLevel"))
						{
							configBarrelRef = num4;
							break;
						}
					}
				}
			}
			else if (value == "z_magazine" || value == "z_magazinetop" || value == "z_sidemagazine")
			{
				// Any of the three magazine point names fills slot 2. All M_Magazine renderers are
				// turned off and the first is turned back on as the default visible magazine.
				array5[2] = transform2;
				Array array9 = new Array();
				foreach (Transform item3 in transform2)
				{
					if (item3.name.Contains("M_Magazine"))
					{
						array9.Add(item3.gameObject);
						item3.gameObject.GetComponent<Renderer>().enabled = false;
					}
				}
				nativeMagazineLevels = (GameObject[])array9.ToBuiltin(typeof(GameObject));
				if (nativeMagazineLevels.Length > 0)
				{
					nativeMagazineLevels[0].GetComponent<Renderer>().enabled = true;
				}
				else
				{
					// With no magazine meshes there is nothing to toggle, so later code skips
					// renderer work through this flag.
					magazineOverride = true;
				}
				// Set for every magazine point found, with or without meshes, so the magazine slot
				// starts as occupied by the native magazine.
				hasNativeMagazine = true;
				nativeMagazineActive = true;
			}
			else
			{
				// Every other PRail point is a generic rail, in the order FindGameObjectsWithTag
				// returns them.
				array3.Add(transform2);
			}
		}
		for (int num5 = 0; num5 < array2.Length; num5++)
		{
			array4.Add(array2[num5].transform);
		}
		compatibleStocks = (Attachment[])array6.ToBuiltin(typeof(Attachment));
		// Unshift puts the three fixed slots in front, null or not, so indices 0 to 2 keep their
		// meaning. Example: two generic rails give five entries, and array3 always has at least
		// three.
		array3.Unshift(array5[0], array5[1], array5[2]);
		attachIndicators = new AttachmentIndicator[array3.length];
		if (array3.length > 0)
		{
			for (num = 0; num < array3.length; num++)
			{
				// A missing fixed slot stays a null entry instead of being dropped, so later
				// indices do not shift.
				if (RuntimeServices.ToBool(array3[num]))
				{
					AttachmentIndicator attachmentIndicator = new AttachmentIndicator();
					Transform transform5 = (attachmentIndicator.attachPoint = (Transform)array3[num]);
					if (useSimControls)
					{
						// Colliders start disabled; SetIndicatorDisplay enables them together with
						// the visible indicator.
						attachmentIndicator.indCollider = (SphereCollider)attachmentIndicator.attachPoint.gameObject.AddComponent(typeof(SphereCollider));
						attachmentIndicator.indCollider.radius = colliderRadius;
						((Collider)attachmentIndicator.indCollider).enabled = false;
						string value2 = transform5.name.ToLower();
						string text2 = "Rail";
						Vector3 vector = colliderOffset;
						bool flag = true;
						// The first keyword found, in the order magazine, barrel, stock,
						// detachableitem_, picks the prefab suffix and the collider centre.
						// Example: "z_magazine" gives suffix "Magazine" and centre (0, -0.1, 0).
						// Names with none of these keep colliderOffset and "Rail".
						if (flag == value2.Contains("magazine"))
						{
							vector = Vector3.zero;
							vector.y = -0.1f;
							text2 = "Magazine";
						}
						else if (flag == value2.Contains("barrel"))
						{
							vector = Vector3.zero;
							vector.x = -0.1f;
							text2 = "Barrel";
						}
						else if (flag == value2.Contains("stock"))
						{
							vector = Vector3.zero;
							vector.x = 0.07f;
							text2 = "Stock";
						}
						else if (flag == value2.Contains("detachableitem_"))
						{
							text2 = "Detachable";
						}
						attachmentIndicator.indCollider.center = vector;
						// The indicator prefab is loaded by suffix and parented under UI-Master.
						// Its IndicatorLogic receives the attach point and the same offset as the
						// collider, so the marker and the clickable sphere line up.
						attachmentIndicator.indRoot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI-Prefabs/Simulator/AttachmentPoints/Sim_Attachment_Indicator_" + text2));
						attachmentIndicator.indRoot.transform.parent = GameObject.Find("UI-Master").transform;
						attachmentIndicator.indRoot.AddComponent(typeof(IndicatorLogic));
						((IndicatorLogic)attachmentIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myPos = attachmentIndicator.attachPoint;
						((IndicatorLogic)attachmentIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myOffset = vector;
						((Indicator)attachmentIndicator).CacheMyIndicators();
						// Hides the new indicator and disables its box colliders until
						// SetIndicatorDisplay shows it.
						DeactivateIndicatorColliders(attachmentIndicator.indRoot);
					}
					attachIndicators[num] = attachmentIndicator;
				}
				else
				{
					attachIndicators[num] = null;
				}
			}
			// Rebuilds the list as the three fixed slots followed by the generic rails, in
			// saved-config order. For each config name from index 3 on, only the last
			// "/"-separated segment is compared with the indicator names, and the first match is
			// appended. Example: config entries "X/Rail_Top", "Rail_Side" append Rail_Top, then
			// Rail_Side. Rails no config entry names are left out, and a config with three or
			// fewer names leaves only the fixed slots.
			Array array10 = new Array();
			array10.Add(attachIndicators[0]);
			array10.Add(attachIndicators[1]);
			array10.Add(attachIndicators[2]);
			for (num = 3; num < storageManager.weaponConfig.railNames.Length; num++)
			{
				for (int num6 = 3; num6 < attachIndicators.Length; num6++)
				{
					if (attachIndicators[num6] == null)
					{
						continue;
					}
					string text3 = storageManager.weaponConfig.railNames[num];
					if (text3.Contains("/"))
					{
						string[] array11 = text3.Split("/"[0]);
						text3 = array11[array11.Length - 1];
					}
					if (text3 == attachIndicators[num6].attachPoint.name)
					{
						array10.Add(attachIndicators[num6]);
						break;
					}
				}
			}
			attachIndicators = (AttachmentIndicator[])array10.ToBuiltin(typeof(AttachmentIndicator));
		}
		if (array4.length > 0)
		{
			// Upgrade points follow tag-search order, and that order fixes activeUpgradePointIndex
			// and the positions in weaponConfig.upgradeNames.
			upgradeIndicators = new UpgradeIndicator[array4.length];
			weaponHasUpgrades = true;
			for (num = 0; num < array4.length; num++)
			{
				UpgradeIndicator upgradeIndicator = new UpgradeIndicator();
				upgradeIndicator.attachPoint = (Transform)array4[num];
				if (useSimControls)
				{
					upgradeIndicator.indCollider = (SphereCollider)upgradeIndicator.attachPoint.gameObject.AddComponent(typeof(SphereCollider));
					// The radius is divided by the point's local x scale so its size in the world
					// matches the rail colliders. Example: 0.13 on a point scaled 0.5 becomes
					// 0.26.
					upgradeIndicator.indCollider.radius = colliderRadius / upgradeIndicator.attachPoint.localScale.x;
					upgradeIndicator.indCollider.center = colliderOffset;
					upgradeIndicator.indRoot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI-Prefabs/Simulator/AttachmentPoints/Sim_Attachment_Indicator_Mount"));
					upgradeIndicator.indRoot.transform.parent = GameObject.Find("UI-Master").transform;
					upgradeIndicator.indRoot.AddComponent(typeof(IndicatorLogic));
					((IndicatorLogic)upgradeIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myPos = upgradeIndicator.attachPoint;
					((IndicatorLogic)upgradeIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myOffset = colliderOffset;
					((Indicator)upgradeIndicator).CacheMyIndicators();
					DeactivateIndicatorColliders(upgradeIndicator.indRoot);
					// Upgrade indicators start hidden with their collider off.
					upgradeIndicator.indRoot.SetActive(false);
					((Collider)upgradeIndicator.indCollider).enabled = false;
				}
				Array array12 = new Array();
				Array array13 = new Array();
				// A point whose name contains "Warsaw" becomes the Warsaw point; if several match,
				// the last one processed wins.
				if (upgradeIndicator.attachPoint.name.Contains("Warsaw"))
				{
					warsawRailPoint = upgradeIndicator;
					hasWarsawRail = true;
					upgradeIndicator.isWarsaw = true;
				}
				// Children are tested in order: a WarsawMount child is the mount for Warsaw
				// upgrades, an "A_" child names a compatible upgrade, and an "M_" child is the
				// point's own mesh. A "!" in an "A_" name also lists that upgrade as one that
				// hides the point's mesh. Example: "A_Grip! 1" loses the "!", gives short name
				// "Grip", and is added to both lists.
				foreach (Transform item4 in upgradeIndicator.attachPoint)
				{
					Transform transform6 = item4;
					bool flag2 = true;
					if (flag2 == transform6.name.Contains("WarsawMount"))
					{
						upgradeIndicator.warsawMount = transform6;
						continue;
					}
					if (flag2 == transform6.name.Contains("A_"))
					{
						bool flag3 = false;
						if (transform6.name.Contains("!"))
						{
							flag3 = true;
							transform6.name = transform6.name.Replace("!", string.Empty);
						}
						string text4 = transform6.name.Replace("A_", string.Empty);
						string[] array14 = text4.Split(" "[0]);
						UpgradeAttachment upgradeAttachment = GlobalControl.SELFREFERENCE.FetchUpgrade(array14[0]);
						if (upgradeAttachment != null)
						{
							array12.Add(upgradeAttachment);
							if (flag3)
							{
								array13.Add(upgradeAttachment);
							}
						}
						// Renaming to "A_" plus the short name lets AddUpgrade find this child as
						// the placement marker.
						transform6.name = "A_" + array14[0];
					}
					else if (flag2 == transform6.name.Contains("M_"))
					{
						upgradeIndicator.attachedMesh = transform6.gameObject;
					}
				}
				upgradeIndicator.meshSwapUpgrades = (UpgradeAttachment[])array13.ToBuiltin(typeof(UpgradeAttachment));
				upgradeIndicator.compatibleUpgrades = (UpgradeAttachment[])array12.ToBuiltin(typeof(UpgradeAttachment));
				upgradeIndicators[num] = upgradeIndicator;
			}
		}
		// Both name arrays are sized to the final attachIndicators; null slots leave null names.
		attachPointNames = new string[attachIndicators.Length];
		attachmentNames = new string[attachIndicators.Length];
		for (int num7 = 0; num7 < attachIndicators.Length; num7++)
		{
			AttachmentIndicator attachmentIndicator3 = attachIndicators[num7];
			if (attachmentIndicator3 != null)
			{
				attachPointNames[num7] = attachmentIndicator3.attachPoint.name;
				if ((bool)attachmentIndicator3.attachedObject)
				{
					attachmentNames[num7] = attachmentIndicator3.attachedObject.name;
				}
			}
		}
		// Fills pointUnlocked on every indicator so the first display shows correct lock states.
		SetRailOwnership();
	}

	/// <summary>
	/// Called with the weapon's built-in stock. From then on the stock slot counts as occupied
	/// until RemoveAttachment hides that stock.
	/// </summary>
	public virtual void RegisterNativeStock(GameObject nativeStock)
	{
		hasNativeStock = true;
		nativeStockActive = true;
		nativeStockRoot = nativeStock;
		if (GlobalControl.debugDisplay)
		{
			Debug.Log("Native stock registered");
		}
	}

	/// <summary>
	/// Returns the selected upgrade point when the type is Upgrade, otherwise the selected attach
	/// point, so a valid index for that kind must already be set.
	/// </summary>
	public virtual Transform GetActiveRail()
	{
		Transform result = null;
		result = ((activeAttachmentConnectionType != AttachmentConnectionType.Upgrade) ? attachIndicators[activeAttachPointIndex].attachPoint : upgradeIndicators[activeUpgradePointIndex].attachPoint);
		return result;
	}

	public virtual AttachmentConnectionType GetActiveConnectionType()
	{
		return activeAttachmentConnectionType;
	}

	/// <summary>
	/// False when nothing is selected, when an object is attached at the selected point, or when
	/// the stock or magazine slot is held by its native part. Example: the magazine slot with the
	/// native magazine showing and nothing spawned returns false.
	/// </summary>
	public virtual bool CheckIfRailFree()
	{
		bool result = true;
		if (activeAttachPointIndex == -1)
		{
			result = false;
		}
		else
		{
			bool flag = false;
			if ((bool)attachIndicators[activeAttachPointIndex].attachedObject)
			{
				flag = true;
				result = false;
			}
			AttachmentConnectionType attachmentConnectionType = activeAttachmentConnectionType;
			if (attachmentConnectionType == AttachmentConnectionType.Stock)
			{
				if (nativeStockActive)
				{
					result = false;
				}
				else if (flag)
				{
					result = false;
				}
			}
			else if (attachmentConnectionType == AttachmentConnectionType.Magazine)
			{
				if (nativeMagazineActive)
				{
					result = false;
				}
				else if (flag)
				{
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Maps the requested attachment's type to a connection type (Magazine, Stock, Barrel and
	/// Suppressor to Barrel, everything else to Picatinny) and compares it with the selection. A
	/// Native attachment matches any point; with Upgrade selected, a non-Native attachment never
	/// matches.
	/// </summary>
	public virtual bool CheckIfAttachmentMatchesRail()
	{
		bool result = false;
		if (requestedAttachment.attachmentType == AttachmentType.Native)
		{
			result = true;
		}
		else
		{
			AttachmentConnectionType attachmentConnectionType = default(AttachmentConnectionType);
			switch (requestedAttachment.attachmentType)
			{
			case AttachmentType.Magazine:
				attachmentConnectionType = AttachmentConnectionType.Magazine;
				break;
			case AttachmentType.Stock:
				attachmentConnectionType = AttachmentConnectionType.Stock;
				break;
			case AttachmentType.Barrel:
			case AttachmentType.Suppressor:
				attachmentConnectionType = AttachmentConnectionType.Barrel;
				break;
			default:
				attachmentConnectionType = AttachmentConnectionType.Picatinny;
				break;
			}
			if (activeAttachmentConnectionType == attachmentConnectionType)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Looks for a child named "Z_" plus the parent's name and flips its active state through
	/// SetDetachableItem; without that child nothing happens.
	/// </summary>
	public virtual void ToggleDetachableItem(GameObject parentObject)
	{
		Transform transform = parentObject.transform.Find("Z_" + parentObject.name);
		if ((bool)transform)
		{
			bool flag = !transform.gameObject.activeInHierarchy;
			SetDetachableItem(parentObject, flag);
		}
	}

	/// <summary>
	/// Shows or hides the "Z_" child. The new state is stored as "True" or "False" in
	/// railAttachmentNames at the index where railNames equals the parent's name. The UI sound
	/// plays even if the child is missing.
	/// </summary>
	public virtual void SetDetachableItem(GameObject parentObject, bool intendedState)
	{
		bool flag = true;
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		Transform transform = parentObject.transform.Find("Z_" + parentObject.name);
		if ((bool)transform)
		{
			int num = 0;
			string[] railNames = storageManager.weaponConfig.railNames;
			int i = 0;
			for (int num2 = railNames.Length; i < num2; i++)
			{
				if (railNames[i] == parentObject.name)
				{
					Debug.Log(" found the index " + num);
					storageManager.weaponConfig.railAttachmentNames[num] = intendedState.ToString();
					break;
				}
				num++;
			}
			// In sim modes the indicator at that index records the child as its attached object
			// only while it is shown, so the indicator's display follows the item's state.
			switch (GlobalControl.CURRENTGAMEMODE)
			{
			case GameMode.Simulator:
			case GameMode.Menu:
				if (intendedState == flag)
				{
					attachIndicators[num].attachedObject = transform.gameObject;
				}
				else
				{
					attachIndicators[num].attachedObject = null;
				}
				((Indicator)attachIndicators[num]).ResetIndicator();
				((Indicator)attachIndicators[num]).ShowUnselected();
				break;
			}
			transform.gameObject.SetActive(intendedState);
		}
	}

	/// <summary>
	/// Order matters: the type check comes first. A Native-variant barrel attachment changes the
	/// extension level instead of spawning anything. An occupied point is emptied, and flagged for
	/// CheckForSwap, before AddAttachment runs. With nothing selected, nothing is attached.
	/// </summary>
	public virtual void HandleAttachment()
	{
		if (activeAttachPointIndex != -1)
		{
			if (CheckIfAttachmentMatchesRail())
			{
				if (activeAttachmentConnectionType == AttachmentConnectionType.Barrel && requestedAttachment.additionalTypes[0] == AttachmentType.Native)
				{
					AdjustBarrelLength();
					return;
				}
				if (!CheckIfRailFree())
				{
					if (GlobalControl.debugDisplay)
					{
						Debug.Log(" Swapping Attachments");
					}
					attachmentRemoved = true;
					RemoveAttachment();
				}
				AddAttachment();
			}
		}
		else if (GlobalControl.debugDisplay)
		{
			Debug.Log("Tell Alex what you did!");
		}
	}

	/// <summary>
	/// An upgrade of type notApplicable stands for "remove" and clears the selected upgrade point.
	/// </summary>
	public virtual void UpgradeChosen(UpgradeAttachment upgrade)
	{
		if (upgrade.upgradeType != UpgradeType.notApplicable)
		{
			AddUpgrade(upgrade);
		}
		else
		{
			RemoveUpgrade();
		}
	}

	/// <summary>
	/// True only when the point has its own mesh and the upgrade is among those marked with "!" in
	/// Awake, meaning the mesh must be hidden while that upgrade is fitted.
	/// </summary>
	public virtual bool DoesUpgradeDisableMesh(UpgradeIndicator upgradePoint, UpgradeAttachment upgrade)
	{
		bool result = false;
		if ((bool)upgradePoint.attachedMesh)
		{
			for (int i = 0; i < upgradePoint.meshSwapUpgrades.Length; i++)
			{
				if (RuntimeServices.EqualityOperator(upgradePoint.meshSwapUpgrades[i], upgrade))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// An attachment of type notApplicable stands for "remove"; any other is requested and attached
	/// through HandleAttachment.
	/// </summary>
	public virtual void AttachmentChosen(Attachment attachment)
	{
		if (attachment.attachmentType != AttachmentType.notApplicable)
		{
			SetRequestedAttachment(attachment);
			HandleAttachment();
		}
		else
		{
			RemoveAttachment();
		}
	}

	/// <summary>
	/// Returns whether the last HandleAttachment replaced an occupant, then resets the flag, so
	/// each swap is reported once.
	/// </summary>
	public virtual bool CheckForSwap()
	{
		bool result = attachmentRemoved;
		attachmentRemoved = false;
		return result;
	}

	/// <summary>
	/// Resources path prefix for an attachment prefab by connection type. Example: Stock plus short
	/// name "Foo" loads "pRail/A_S_Foo". Upgrade and None give null; upgrades use their own prefix
	/// in AddUpgrade.
	/// </summary>
	public virtual string GetAttachmentPath(AttachmentConnectionType itemType)
	{
		string result = null;
		switch (itemType)
		{
		case AttachmentConnectionType.Picatinny:
			result = "pRail/A_P_";
			break;
		case AttachmentConnectionType.Stock:
			result = "pRail/A_S_";
			break;
		case AttachmentConnectionType.Barrel:
			result = "pRail/A_B_";
			break;
		case AttachmentConnectionType.Magazine:
			result = "pRail/A_M_";
			break;
		}
		return result;
	}

	/// <summary>
	/// Acts only when the weapon has more than one extension. The three barrel-extension
	/// attachments map to levels 0, 1 and 2; any other attachment leaves the level unchanged, and
	/// then nothing happens.
	/// </summary>
	public virtual void AdjustBarrelLength()
	{
		if (barrelExtensions.Length > 1)
		{
			int num = activeBarrelLevel;
			Attachment attachment = requestedAttachment;
			if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_BarrelExtension1))
			{
				activeBarrelLevel = 0;
			}
			else if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_BarrelExtension2))
			{
				activeBarrelLevel = 1;
			}
			else if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_BarrelExtension3))
			{
				activeBarrelLevel = 2;
			}
			if (activeBarrelLevel != num)
			{
				// Shows the new extension, hides the previous one, and moves the PS_Muzzle object
				// to the new end marker's z.
				BarrelExtension barrelExtension = barrelExtensions[activeBarrelLevel];
				barrelExtensionOffset = barrelExtension.barrelOffset;
				Transform transform = GameObject.Find("PS_Muzzle").transform;
				Vector3 position = transform.position;
				position.z = barrelExtension.endMarker.position.z;
				transform.position = position;
				barrelExtension.root.gameObject.SetActive(true);
				AttachmentIndicator attachmentIndicator = attachIndicators[1];
				if (num >= 0)
				{
					barrelExtensions[num].root.gameObject.SetActive(false);
				}
				// In sim modes it also saves the level's short name in the config, moves the
				// barrel indicator and barrel mount to the new extension, and moves the camera's
				// marker from the old end to the new one.
				if (useSimControls)
				{
					storageManager.weaponConfig.customComponents[configBarrelRef] = requestedAttachment.shortNameOfItem;
					((IndicatorLogic)attachmentIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myPos = barrelExtension.root;
					if ((bool)barrelAttachmentTransform)
					{
						Vector3 attachmentPosition = barrelAttachmentTransform.position;
						attachmentPosition.z = barrelExtension.root.position.z;
						barrelAttachmentTransform.position = attachmentPosition;
					}
					SimCameraControls simCameraControls = (SimCameraControls)this.gameObject.GetComponent(typeof(SimCameraControls));
					if (num >= 0)
					{
						simCameraControls.UpdateMarkerListing(barrelExtensions[num].endMarker, false);
					}
					simCameraControls.UpdateMarkerListing(barrelExtension.endMarker, true);
					simCameraControls.UpdateMarkerPosition(barrelExtension.endMarker);
				}
				// If a barrel attachment is recorded for slot 1 and its spawned instance exists
				// (Unity names instances with a "(Clone)" suffix), its world z is set to the
				// extension's barrelOffset z and its first child's local z is reset to 0.
				StorageManager configStorage = GlobalControl.SELFREFERENCE.GetComponent(typeof(StorageManager)) as StorageManager;
				string text = configStorage.weaponConfig.railAttachmentNames[1];
				if (text != null)
				{
					GameObject gameObject = GameObject.Find("A_B_" + text + "(Clone)");
					if (gameObject != null)
					{
						Vector3 barrelPosition = gameObject.transform.position;
						barrelPosition.z = barrelExtension.barrelOffset.z;
						gameObject.transform.position = barrelPosition;
						Transform child = gameObject.transform.GetChild(0);
						int num2 = 0;
						Vector3 childPosition = child.localPosition;
						childPosition.z = num2;
						child.localPosition = childPosition;
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns the requested attachment on the selected attach point. The connection type decides
	/// the prefab path and the placement, the result is recorded on the indicator and in the
	/// config, and the attachment's stats and globals are applied. In preview mode the spawned copy
	/// is only kept as previewItem.
	/// </summary>
	public virtual void AddAttachment()
	{
		if (GlobalControl.debugDisplay)
		{
			Debug.Log("Attaching : " + requestedAttachment.shortNameOfItem + " to " + attachIndicators[activeAttachPointIndex].attachPoint);
		}
		if (activeAttachPointIndex == -1)
		{
			return;
		}
		string text = requestedAttachment.shortNameOfItem;
		string attachmentPath = GetAttachmentPath(activeAttachmentConnectionType);
		// "Native" spawns nothing: it re-enables the built-in stock, or the first native magazine
		// mesh together with a camera bounds refresh. It returns before touching the config or the
		// indicator.
		if (text == "Native")
		{
			switch (activeAttachmentConnectionType)
			{
			case AttachmentConnectionType.Stock:
				if ((bool)nativeStockRoot)
				{
					nativeStockActive = true;
					nativeStockRoot.SetActive(true);
					((Attachment_BaseLogic)nativeStockRoot.GetComponent(typeof(Attachment_BaseLogic))).RebootAttachment();
					HandleAttachmentShaderPreference(nativeStockRoot);
				}
				break;
			case AttachmentConnectionType.Magazine:
				nativeMagazineActive = true;
				if (!magazineOverride)
				{
					if (useSimControls)
					{
						SimCameraControls component = (SimCameraControls)this.gameObject.GetComponent(typeof(SimCameraControls));
						component.RecomputeBounds();
						StartCoroutine(component.ApplyNewCentre());
					}
					nativeMagazineLevels[0].GetComponent<Renderer>().enabled = true;
				}
				break;
			}
			return;
		}
		Transform transform = null;
		// A missing prefab ends the call quietly, before any state changes.
		GameObject gameObject = (GameObject)Resources.Load(attachmentPath + text);
		if (!gameObject)
		{
			return;
		}
		if (!previewAttachment)
		{
			attachIndicators[activeAttachPointIndex].attachName = text;
		}
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject);
		if (previewAttachment)
		{
			previewItem = gameObject2;
		}
		else
		{
			attachIndicators[activeAttachPointIndex].attachedObject = gameObject2;
		}
		transform = gameObject2.transform;
		Transform attachPoint = attachIndicators[activeAttachPointIndex].attachPoint;
		// The instance is parented to the attach point and placed there. Picatinny copies the
		// rail's rotation, Stock moves to the "A_" marker renamed in Awake, Barrel turns to local
		// (0, 90, 0), and Magazine takes the identity rotation.
		transform.parent = attachPoint;
		transform.position = attachPoint.position;
		AttachmentConnectionType attachmentConnectionType = activeAttachmentConnectionType;
		if (attachmentConnectionType == AttachmentConnectionType.Picatinny)
		{
			transform.rotation = attachPoint.rotation;
		}
		else if (attachmentConnectionType == AttachmentConnectionType.Stock)
		{
			Transform transform2 = attachIndicators[activeAttachPointIndex].attachPoint.Find("A_" + text);
			transform.position = transform2.position;
		}
		else if (attachmentConnectionType == AttachmentConnectionType.Barrel)
		{
			transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		}
		else if (attachmentConnectionType == AttachmentConnectionType.Magazine)
		{
			transform.localRotation = Quaternion.identity;
		}
		// The prefab root must carry Attachment_BaseLogic; previewOnly and attachedItem are set
		// before Init so Init can read them.
		Attachment_BaseLogic obj = (Attachment_BaseLogic)transform.GetComponent(typeof(Attachment_BaseLogic));
		obj.previewOnly = previewAttachment;
		obj.attachedItem = requestedAttachment;
		((Attachment_BaseLogic)obj.GetComponent(typeof(Attachment_BaseLogic))).Init();
		if (!previewAttachment)
		{
			SetIndicatorDisplay(true);
		}
		AttachmentType attachmentType = requestedAttachment.attachmentType;
		switch (attachmentType)
		{
		// Sights register as active or secondary scope only for real attachments on an
		// upward-facing rail; a rail object name containing "Scope" lets the new sight take over
		// as active. The lens is hidden for previews too.
		case AttachmentType.Scope:
		case AttachmentType.ReflexScope:
		case AttachmentType.SniperScope:
		case AttachmentType.IronSights:
			if (!previewAttachment && GetRailDirection(attachIndicators[activeAttachPointIndex].attachPoint) == Direction.Up)
			{
				SetupScopeAttachment(requestedAttachment, attachIndicators[activeAttachPointIndex].attachPoint.gameObject.name.Contains("Scope"));
			}
			InitialiseScopeLens(transform, requestedAttachment.shortNameOfItem);
			break;
		// Native-variant magazines choose which built-in mesh to show. Example: NativeMag10 with
		// two or more levels enables level 2; with a single level, level 0 is used.
		case AttachmentType.Magazine:
			if (requestedAttachment.additionalTypes[0] == AttachmentType.Native)
			{
				if (!magazineOverride)
				{
					int num = 0;
					if (nativeMagazineLevels.Length > 1)
					{
						Attachment attachment = requestedAttachment;
						if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_NativeMag8))
						{
							num = 1;
						}
						else if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_NativeMag10))
						{
							num = 2;
						}
						else if (RuntimeServices.EqualityOperator(attachment, GlobalControl.attachment_NativeMag14))
						{
							num = 3;
						}
					}
					nativeMagazineLevels[num].GetComponent<Renderer>().enabled = true;
				}
				nativeMagazineActive = true;
			}
			break;
		}
		// A preview stops here, so the shaders, globals, config and stats below are left
		// untouched.
		if (previewAttachment)
		{
			return;
		}
		QualityHandler.GetInstance().UpdateSpecificCubemap(gameObject2);
		HandleAttachmentShaderPreference(transform.gameObject);
		if (GlobalControl.DoesAttachmentContainType(requestedAttachment, AttachmentType.Launcher))
		{
			GlobalControl.ACTIVELAUNCHER = requestedAttachment;
		}
		if (GlobalControl.DoesAttachmentContainType(requestedAttachment, AttachmentType.Flashlight) && !previewAttachment)
		{
			GlobalControl.ACTIVEFLASHLIGHT = requestedAttachment;
		}
		// Stored at the same index as the indicator, relying on the aligned arrays.
		storageManager.weaponConfig.railAttachmentNames[activeAttachPointIndex] = text;
		attachIndicators[activeAttachPointIndex].attachment = requestedAttachment;
		// The placeholder attachment_None is kept out of the attachment list and stat
		// recalculation.
		if (!RuntimeServices.EqualityOperator(requestedAttachment, GlobalControl.attachment_None))
		{
			GlobalControl.SELFREFERENCE.AddToAttachmentArray(requestedAttachment);
			GlobalControl.SELFREFERENCE.RecalculateStatsFromArrays(GlobalControl.ACTIVEWEAPON.weaponID);
		}
	}

	/// <summary>
	/// Deploy state is stored as a leading "!" on the saved name. Example: "Bipod" deployed becomes
	/// "!Bipod", and retracting removes every "!". A shown native stock on the stock slot is stored
	/// in weaponConfig.nativeStock instead of the rail arrays.
	/// </summary>
	public virtual void SetAttachmentState(bool deployed)
	{
		string text = null;
		bool flag = false;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Stock && hasNativeStock && nativeStockActive)
		{
			flag = true;
			text = nativeStockRoot.name;
		}
		else
		{
			text = attachIndicators[activeAttachPointIndex].attachName;
		}
		if (deployed)
		{
			text = "!" + text;
		}
		else
		{
			text = text.Replace("!", string.Empty);
		}
		if (activeAttachmentConnectionType == AttachmentConnectionType.Stock && flag)
		{
			storageManager.weaponConfig.nativeStock = text;
			return;
		}
		attachIndicators[activeAttachPointIndex].attachName = text;
		storageManager.weaponConfig.railAttachmentNames[activeAttachPointIndex] = text;
	}

	/// <summary>
	/// Camouflage is marked by a trailing "#" on the stored name (for example "Foo" becomes "Foo#")
	/// for the selected upgrade or rail. Applying it also builds a CamoItem from the attached
	/// object; removing it goes through RemoveCamoItem.
	/// </summary>
	public virtual void SetAttachmentCamouflage(bool apply)
	{
		string text = null;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Upgrade)
		{
			text = upgradeIndicators[activeUpgradePointIndex].attachName;
		}
		else
		{
			text = attachIndicators[activeAttachPointIndex].attachName;
		}
		if (apply)
		{
			text = text + "#";
		}
		else
		{
			text = text.Replace("#", string.Empty);
		}
		if (activeAttachmentConnectionType == AttachmentConnectionType.Upgrade)
		{
			upgradeIndicators[activeUpgradePointIndex].attachName = text;
			storageManager.weaponConfig.upgradeNames[activeUpgradePointIndex] = text;
		}
		else
		{
			attachIndicators[activeAttachPointIndex].attachName = text;
			storageManager.weaponConfig.railAttachmentNames[activeAttachPointIndex] = text;
		}
		GameObject gameObject = null;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Upgrade)
		{
			gameObject = upgradeIndicators[activeUpgradePointIndex].attachedObject;
		}
		else
		{
			gameObject = attachIndicators[activeAttachPointIndex].attachedObject;
		}
		Array array = new Array(camoItems);
		if (apply)
		{
			// Only materials using Custom/GunShader are collected, and renderers whose name
			// contains "lens" are skipped, so lenses keep their look.
			Array array2 = (Array)(System.Array)gameObject.GetComponentsInChildren(typeof(Renderer));
			Array array3 = new Array();
			Shader shader = Shader.Find("Custom/GunShader");
			Shader shader2 = Shader.Find("Custom/GunShader");
			Shader shader4 = null;
			bool flag = false;
			for (int i = 0; i < array2.length; i++)
			{
				Renderer obj = array2[i] as Renderer;
				Material material = obj.material;
				if (material.shader == shader || material.shader == shader2)
				{
					string value = obj.name.ToLower();
					if (!value.Contains("lens"))
					{
						array3.Add(material);
					}
				}
			}
			Material[] array4 = (Material[])array3.ToBuiltin(typeof(Material));
			if (flag)
			{
				shader4 = shader;
			}
			else
			{
				shader4 = shader2;
			}
			CamoItem camoItem = new CamoItem(gameObject, array4, shader4);
			// The new item immediately gets the weapon's saved camouflage texture and the current
			// blend.
			Texture2D newCamo = (Texture2D)Resources.Load("CamouflageTextures/" + storageManager.weaponConfig.camouflageTexture);
			camoItem.UpdateCamouflageTexture(newCamo, camoBlend);
			array.Add(camoItem);
		}
		else
		{
			RemoveCamoItem(gameObject);
		}
		camoItems = (CamoItem[])array.ToBuiltin(typeof(CamoItem));
	}

	/// <summary>
	/// Strips camouflage from the first entry holding this object and drops it from the list; with
	/// no match the list is unchanged.
	/// </summary>
	public virtual void RemoveCamoItem(GameObject itemToRemove)
	{
		Array array = new Array(camoItems);
		for (int i = 0; i < camoItems.Length; i++)
		{
			CamoItem camoItem = array[i] as CamoItem;
			if (camoItem.item == itemToRemove)
			{
				camoItem.RemoveCamouflage();
				((CollectionBase)array).RemoveAt(i);
				break;
			}
		}
		camoItems = (CamoItem[])array.ToBuiltin(typeof(CamoItem));
	}

	/// <summary>
	/// "None" strips camouflage from every item and empties the list; any other name loads that
	/// texture and reapplies it with camoBlend. The "#" marks in stored names are left as they are.
	/// </summary>
	public virtual void UpdateAttachmentCamouflage(string textureName)
	{
		bool flag = false;
		if (textureName == "None")
		{
			flag = true;
		}
		Texture2D newCamo = (Texture2D)Resources.Load("CamouflageTextures/" + textureName);
		foreach (CamoItem camoItem in camoItems)
		{
			if (flag)
			{
				camoItem.RemoveCamouflage();
			}
			else
			{
				camoItem.UpdateCamouflageTexture(newCamo, camoBlend);
			}
		}
		if (flag)
		{
			camoItems = new CamoItem[0];
		}
	}

	/// <summary>
	/// The incoming value is offset by 1 before it is stored and applied. Example: 0 gives tiling
	/// 1, and 0.5 gives 1.5.
	/// </summary>
	public virtual void UpdateAttachmentCamouflageTiling(float newTiling)
	{
		newTiling += 1f;
		camoTiling = newTiling;
		foreach (CamoItem camoItem in camoItems)
		{
			camoItem.UpdateCamouflageTiling(newTiling);
		}
	}

	/// <summary>
	/// Spawns an upgrade on the selected upgrade point. A real add first removes any current
	/// upgrade and its rails. The point's own mesh is hidden only for "!"-marked upgrades.
	/// </summary>
	public virtual void AddUpgrade(UpgradeAttachment @object)
	{
		if (!previewAttachment && (bool)upgradeIndicators[activeUpgradePointIndex].attachedObject)
		{
			RemoveUpgrade();
		}
		string text = "pRail/A_U_";
		GameObject gameObject = (GameObject)Resources.Load(text + @object.shortNameOfItem);
		if (!gameObject)
		{
			return;
		}
		if ((bool)upgradeIndicators[activeUpgradePointIndex].attachedMesh)
		{
			if (DoesUpgradeDisableMesh(upgradeIndicators[activeUpgradePointIndex], @object))
			{
				upgradeIndicators[activeUpgradePointIndex].attachedMesh.SetActive(false);
			}
			else
			{
				upgradeIndicators[activeUpgradePointIndex].attachedMesh.SetActive(true);
			}
		}
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject);
		Transform transform = gameObject2.transform;
		transform.parent = upgradeIndicators[activeUpgradePointIndex].attachPoint;
		if (!previewAttachment)
		{
			upgradeIndicators[activeUpgradePointIndex].attachName = @object.shortNameOfItem;
		}
		// Warsaw upgrades take the WarsawMount's local position and keep the prefab's rotation.
		// Others copy position and rotation from the "A_" plus short-name marker under the point.
		// Both markers are children of the point, so copying local values places the upgrade on
		// them.
		Transform transform2 = null;
		if (@object.upgradeType == UpgradeType.WarsawAttachment)
		{
			transform2 = upgradeIndicators[activeUpgradePointIndex].warsawMount;
		}
		else
		{
			transform2 = upgradeIndicators[activeUpgradePointIndex].attachPoint.Find("A_" + @object.shortNameOfItem);
			transform.localRotation = transform2.localRotation;
		}
		transform.localPosition = transform2.localPosition;
		Attachment_BaseLogic attachment_BaseLogic = (Attachment_BaseLogic)transform.GetComponent(typeof(Attachment_BaseLogic));
		attachment_BaseLogic.attachedItem = @object;
		attachment_BaseLogic.Init();
		// A preview stops after Init and is kept only as previewItem.
		if (previewAttachment)
		{
			previewItem = gameObject2;
			return;
		}
		upgradeIndicators[activeUpgradePointIndex].attachedObject = gameObject2;
		// A built-in attachment is applied as if attached on its own: sights become the active
		// scope (any current one moves to secondary), launcher and flashlight globals are set, and
		// stats are recalculated.
		if (!RuntimeServices.EqualityOperator(@object.embeddedAttachment, GlobalControl.attachment_None))
		{
			switch (@object.embeddedAttachment.attachmentType)
			{
			case AttachmentType.Scope:
			case AttachmentType.ReflexScope:
			case AttachmentType.SniperScope:
			case AttachmentType.IronSights:
				SetupScopeAttachment(@object.embeddedAttachment, true);
				break;
			}
			if (GlobalControl.DoesAttachmentContainType(@object.embeddedAttachment, AttachmentType.Launcher))
			{
				GlobalControl.ACTIVELAUNCHER = @object.embeddedAttachment;
			}
			if (GlobalControl.DoesAttachmentContainType(@object.embeddedAttachment, AttachmentType.Flashlight))
			{
				GlobalControl.ACTIVEFLASHLIGHT = @object.embeddedAttachment;
			}
			GlobalControl.SELFREFERENCE.AddToAttachmentArray(@object.embeddedAttachment);
			GlobalControl.SELFREFERENCE.RecalculateStatsFromArrays(GlobalControl.ACTIVEWEAPON.weaponID);
		}
		// Rails the upgrade provides become new attach indicators appended after the existing
		// ones.
		if (@object.numberOfRails > 0)
		{
			AddNewIndicators(@object.railNames, gameObject2);
		}
		QualityHandler.GetInstance().UpdateSpecificCubemap(gameObject2);
		HandleAttachmentShaderPreference(transform.gameObject);
		// railNames is replaced by attachPointNames, which AddNewIndicators has just rebuilt.
		storageManager.weaponConfig.railNames = attachPointNames;
		storageManager.weaponConfig.upgradeNames[activeUpgradePointIndex] = @object.shortNameOfItem;
		SetIndicatorDisplay(true);
		upgradeIndicators[activeUpgradePointIndex].attachment = @object;
	}

	/// <summary>
	/// Adds the first upgrade whose short name matches; with no match nothing happens.
	/// </summary>
	public virtual void AddUpgrade(string nameOfUpgrade)
	{
		UpgradeAttachment[] upgradeAttachments = GlobalControl.UPGRADEATTACHMENTS;
		int i = 0;
		for (int num = upgradeAttachments.Length; i < num; i++)
		{
			if (upgradeAttachments[i].shortNameOfItem == nameOfUpgrade)
			{
				AddUpgrade(upgradeAttachments[i]);
				break;
			}
		}
	}

	/// <summary>
	/// For each rail name, the rail is found at "&lt;attachmentToLoad&gt;/&lt;rail name&gt;" inside
	/// the upgrade, retagged PRail and renamed with the upgrade point's name appended. Example:
	/// "Rail_Side" on point "UP_Front" becomes "Rail_SideUP_Front". RemoveUpgrade rebuilds the same
	/// name to find it. The rail is reparented under Z_Weapon so it survives as a weapon rail.
	/// </summary>
	public virtual void AddNewIndicators(string[] railNames, GameObject UpgradeObject)
	{
		if (railNames != null)
		{
			Array array = new Array(attachIndicators);
			int num2 = 0;
			UpgradeIndicator upgradeIndicator = upgradeIndicators[activeUpgradePointIndex];
			AttachmentIndicator[] array2 = (upgradeIndicator.attachIndicators = new AttachmentIndicator[railNames.Length]);
			int i = 0;
			string[] array3 = railNames;
			for (int num3 = array3.Length; i < num3; i++)
			{
				if (GlobalControl.debugDisplay)
				{
					Debug.Log("adding " + array3[i], GameObject.Find(array3[i]).transform);
				}
				AttachmentIndicator attachmentIndicator = new AttachmentIndicator();
				string attachmentToLoad = ((Attachment_BaseLogic)UpgradeObject.GetComponent(typeof(Attachment_BaseLogic))).attachmentToLoad;
				Transform transform = UpgradeObject.transform.Find(attachmentToLoad + "/" + array3[i]).transform;
				transform.gameObject.tag = "PRail";
				transform.name = array3[i] + UpgradeObject.transform.parent.name;
				attachmentIndicator.attachPoint = transform;
				if (useSimControls)
				{
					transform.parent = this.transform.Find(GlobalControl.ACTIVEWEAPON.shortNameOfItem + "/Z_Weapon");
				}
				else
				{
					transform.parent = this.transform.Find("ParentPivot/Unsighted_Pivot/" + GlobalControl.ACTIVEWEAPON.shortNameOfItem + "/Z_Weapon");
				}
				if (useSimControls)
				{
					attachmentIndicator.indCollider = (SphereCollider)attachmentIndicator.attachPoint.gameObject.AddComponent(typeof(SphereCollider));
					// The radius is scaled by the weapon's initial scale over the rail's scale,
					// with 0.13 as a floor. Example: 0.13 with initial scale 1 on a rail scaled 2
					// gives 0.065, raised to 0.13.
					attachmentIndicator.indCollider.radius = Mathf.Clamp(colliderRadius * (initialColliderObjectScale / attachmentIndicator.attachPoint.localScale.x), 0.13f, float.PositiveInfinity);
					attachmentIndicator.indCollider.center = colliderOffset;
					attachmentIndicator.indRoot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI-Prefabs/Simulator/AttachmentPoints/Sim_Attachment_Indicator_Rail"));
					attachmentIndicator.indRoot.transform.parent = GameObject.Find("UI-Master").transform;
					attachmentIndicator.indRoot.AddComponent(typeof(IndicatorLogic));
					((IndicatorLogic)attachmentIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myPos = attachmentIndicator.attachPoint;
					((IndicatorLogic)attachmentIndicator.indRoot.GetComponent(typeof(IndicatorLogic))).myOffset = colliderOffset;
					((Indicator)attachmentIndicator).CacheMyIndicators();
					DeactivateIndicatorColliders(attachmentIndicator.indRoot);
					attachmentIndicator.indRoot.SetActive(false);
					((Collider)attachmentIndicator.indCollider).enabled = false;
				}
				// New indicators go both to the end of attachIndicators and into the upgrade
				// indicator's own list, which SetActiveAttachmentVisibility uses during previews.
				array.Add(attachmentIndicator);
				array2[num2] = attachmentIndicator;
				num2++;
			}
			attachIndicators = (AttachmentIndicator[])array.ToBuiltin(typeof(AttachmentIndicator));
			attachPointNames = new string[attachIndicators.Length];
			num2 = 0;
			while (num2 < attachIndicators.Length)
			{
				if (attachIndicators[num2] != null)
				{
					attachPointNames[num2] = attachIndicators[num2].attachPoint.name;
				}
				num2++;
			}
			// An empty config gets fresh arrays of the new length. Otherwise the saved attachment
			// names are padded with empty strings until they match the rail count, so indices stay
			// aligned.
			if (storageManager.weaponConfig.railNames.Length == 0)
			{
				storageManager.weaponConfig.railNames = new string[attachIndicators.Length];
				storageManager.weaponConfig.railAttachmentNames = new string[attachIndicators.Length];
			}
			else
			{
				Array array4 = new Array(storageManager.weaponConfig.railAttachmentNames);
				while (array4.length < attachPointNames.Length)
				{
					array4.Add(string.Empty);
				}
				storageManager.weaponConfig.railAttachmentNames = new string[attachIndicators.Length];
				storageManager.weaponConfig.railAttachmentNames = (string[])array4.ToBuiltin(typeof(string));
			}
			storageManager.weaponConfig.railNames = attachPointNames;
		}
	}

	/// <summary>
	/// Removes the indicators for the given rail names from attachIndicators, the config arrays and
	/// the scene. Whatever is attached to those rails is detached first, and sight, launcher and
	/// flashlight globals are cleared.
	/// </summary>
	public virtual void RemoveFromCachedArrays(string[] railNames)
	{
		if (railNames != null)
		{
			Array array = new Array();
			Array array2 = new Array(attachIndicators);
			Array array3 = new Array(storageManager.weaponConfig.railNames);
			Array array4 = new Array(storageManager.weaponConfig.railAttachmentNames);
			int num3 = 0;
			string[] array5 = railNames;
			int num4 = array5.Length;
			while (num3 < num4)
			{
				// Searches from the end, so the last indicator with a matching name is taken;
				// names with no match are skipped.
				int num5 = attachIndicators.Length - 1;
				while (num5 >= 0)
				{
					if (attachIndicators[num5].attachPoint.name == array5[num3])
					{
						array.Add(num5);
						break;
					}
					num5 += -1;
				}
				num3++;
			}
			// Indices are removed highest first, so each RemoveAt leaves the indices still pending
			// unchanged. Example: [5, 7] removes 7, then 5.
			array.Sort();
			array.Reverse();
			IEnumerator enumerator = array.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int num6 = (int)enumerator.Current;
				AttachmentIndicator attachmentIndicator = attachIndicators[num6];
				if ((bool)attachmentIndicator.attachedObject)
				{
					if (GetRailDirection(attachmentIndicator.attachPoint) == Direction.Up)
					{
						switch (attachmentIndicator.attachment.attachmentType)
						{
						case AttachmentType.Scope:
						case AttachmentType.ReflexScope:
						case AttachmentType.SniperScope:
						case AttachmentType.IronSights:
							RemoveActiveScope();
							break;
						}
					}
					if (GlobalControl.DoesAttachmentContainType(attachmentIndicator.attachment, AttachmentType.Launcher))
					{
						GlobalControl.ACTIVELAUNCHER = null;
					}
					if (GlobalControl.DoesAttachmentContainType(attachmentIndicator.attachment, AttachmentType.Flashlight))
					{
						GlobalControl.ACTIVEFLASHLIGHT = null;
					}
					KillAttachment(attachIndicators[num6]);
				}
				// The indicator's UI object is destroyed before its entries leave the three
				// parallel arrays.
				UnityEngine.Object.Destroy(attachIndicators[num6].indRoot);
				((CollectionBase)array3).RemoveAt(num6);
				((CollectionBase)array4).RemoveAt(num6);
				((CollectionBase)array2).RemoveAt(num6);
			}
			attachIndicators = (AttachmentIndicator[])array2.ToBuiltin(typeof(AttachmentIndicator));
			attachPointNames = (string[])array3.ToBuiltin(typeof(string));
			attachmentNames = (string[])array4.ToBuiltin(typeof(string));
			storageManager.weaponConfig.railAttachmentNames = attachmentNames;
			storageManager.weaponConfig.railNames = attachPointNames;
			int num7 = 0;
			string[] array6 = railNames;
			int num8 = array6.Length;
			while (num7 < num8)
			{
				// Finally the rail objects themselves are destroyed by name.
				UnityEngine.Object.Destroy(GameObject.Find(array6[num7]));
				num7++;
			}
		}
	}

	/// <summary>
	/// With reflection shaders on, the three WeaponShader variants become Custom/GunShader; with
	/// them off, GunShader becomes the IntSpec variant. The change is made on sharedMaterial, so
	/// every renderer that shares the material is affected.
	/// </summary>
	public virtual void HandleAttachmentShaderPreference(GameObject attachment)
	{
		Debug.LogWarning(" Handling the Shaders for the attachments");
		Renderer[] componentsInChildren = attachment.GetComponentsInChildren<Renderer>();
		Renderer[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Debug.Log(" thisRenderer on Object " + array[i].gameObject.name + " has shader" + array[i].sharedMaterial.shader.name);
			if (GlobalControl.USEREFLECTIONSHADERS)
			{
				if (array[i].sharedMaterial.shader.name == "Custom/WeaponShader_Normal_IntSpec" || array[i].sharedMaterial.shader.name == "Custom/WeaponShader_Normal_ExtSpec" || array[i].sharedMaterial.shader.name == "Custom/WeaponShader_Camo_ExtSpec")
				{
					Debug.LogWarning(" Setting the Shader to GunShader");
					array[i].sharedMaterial.shader = Shader.Find("Custom/GunShader");
				}
			}
			else if (array[i].material.shader.name == "Custom/GunShader")
			{
				Debug.LogWarning(" Setting the Shader to IntSpec");
				array[i].sharedMaterial.shader = Shader.Find("Custom/WeaponShader_Normal_IntSpec");
				Debug.LogWarning(" We need to check for Camo and if the spec is unique");
			}
		}
	}

	/// <summary>
	/// Promotes the secondary scope to active if there is one, otherwise clears the active scope.
	/// </summary>
	public virtual void RemoveActiveScope()
	{
		if (GlobalControl.SECONDARYSCOPE == null)
		{
			GlobalControl.ACTIVESCOPE = null;
			return;
		}
		GlobalControl.ACTIVESCOPE = GlobalControl.SECONDARYSCOPE;
		GlobalControl.SECONDARYSCOPE = null;
	}

	public virtual bool CheckBasicOwnership(int index)
	{
		return true;
	}

	public virtual bool CheckUpgradeOwnership(Direction railDirection)
	{
		return true;
	}

	/// <summary>
	/// Does nothing during auto-attach or outside sim modes. Otherwise it refreshes ownership, then
	/// resets and shows every indicator as unselected, or hides them and disables their colliders.
	/// The stock slot is included only when compatible stocks exist.
	/// </summary>
	public virtual void SetIndicatorDisplay(bool display)
	{
		if (GlobalControl.AUTOATTACHACTIVE)
		{
			return;
		}
		if (!useSimControls)
		{
			return;
		}
		SetRailOwnership();
		Indicator indicator = null;
		int num = 0;
		if (weaponHasCompatibleStocks)
		{
			indicator = attachIndicators[0];
			if (display)
			{
				indicator.ResetIndicator();
				indicator.ShowUnselected();
			}
			else
			{
				indicator.indRoot.SetActive(false);
				((Collider)indicator.indCollider).enabled = false;
			}
		}
		for (num = 1; num < attachIndicators.Length; num++)
		{
			indicator = attachIndicators[num];
			if (indicator != null)
			{
				if (display)
				{
					indicator.ResetIndicator();
					indicator.ShowUnselected();
				}
				else
				{
					indicator.indRoot.SetActive(false);
					((Collider)indicator.indCollider).enabled = false;
				}
			}
		}
		if (!weaponHasUpgrades)
		{
			return;
		}
		for (num = 0; num < upgradeIndicators.Length; num++)
		{
			indicator = upgradeIndicators[num];
			if (indicator != null)
			{
				if (display)
				{
					indicator.ResetIndicator();
					indicator.ShowUnselected();
				}
				else
				{
					indicator.indRoot.SetActive(false);
					((Collider)indicator.indCollider).enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Broadcasts EnableSimTriggers to this object and all children; children without a receiver
	/// are ignored.
	/// </summary>
	public virtual void ToggleSimTriggers(bool turnOn)
	{
		if (turnOn)
		{
			this.gameObject.BroadcastMessage("EnableSimTriggers", true, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.gameObject.BroadcastMessage("EnableSimTriggers", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Looks up the tutorial text object on first use; if it does not exist, the call does nothing.
	/// </summary>
	public virtual void ShowTutorialText(bool textEnabled)
	{
		if (!tutorialDisplay && (bool)GameObject.Find("TutorialTextDisplay"))
		{
			tutorialDisplay = (SpriteText)GameObject.Find("TutorialTextDisplay").GetComponent(typeof(SpriteText));
		}
		if ((bool)tutorialDisplay)
		{
			tutorialDisplay.Hide(!textEnabled);
		}
	}

	public virtual void SetTutorialText(string newText)
	{
		if (!tutorialDisplay && (bool)GameObject.Find("TutorialTextDisplay"))
		{
			tutorialDisplay = (SpriteText)GameObject.Find("TutorialTextDisplay").GetComponent(typeof(SpriteText));
		}
		if ((bool)tutorialDisplay)
		{
			tutorialDisplay.Text = newText;
		}
	}

	/// <summary>
	/// Clears only the connection type; the indices keep their values.
	/// </summary>
	public virtual void DeselectActiveIndex()
	{
		activeAttachmentConnectionType = AttachmentConnectionType.None;
	}

	/// <summary>
	/// Selects the attach indicator whose point is the hit object, then derives the connection type
	/// from the index: 0 Stock, 1 Barrel, 2 Magazine, anything else Picatinny. Without a match the
	/// previous index is kept, and -1 also yields Picatinny.
	/// </summary>
	public virtual void SetAttachmentIndex(GameObject indicatorHit)
	{
		for (int i = 0; i < attachIndicators.Length; i++)
		{
			if (attachIndicators[i] != null && attachIndicators[i].attachPoint.gameObject == indicatorHit)
			{
				activeAttachPointIndex = i;
				break;
			}
		}
		switch (activeAttachPointIndex)
		{
		case 0:
			activeAttachmentConnectionType = AttachmentConnectionType.Stock;
			break;
		case 1:
			activeAttachmentConnectionType = AttachmentConnectionType.Barrel;
			break;
		case 2:
			activeAttachmentConnectionType = AttachmentConnectionType.Magazine;
			break;
		default:
			activeAttachmentConnectionType = AttachmentConnectionType.Picatinny;
			break;
		}
	}

	/// <summary>
	/// Sets the type to Upgrade only when an upgrade point matches; otherwise the selection is
	/// unchanged.
	/// </summary>
	public virtual void SetUpgradeAttachmentIndex(GameObject indicatorHit)
	{
		for (int i = 0; i < upgradeIndicators.Length; i++)
		{
			if (upgradeIndicators[i] != null && upgradeIndicators[i].attachPoint.gameObject == indicatorHit)
			{
				activeUpgradePointIndex = i;
				activeAttachmentConnectionType = AttachmentConnectionType.Upgrade;
				break;
			}
		}
	}

	/// <summary>
	/// Records what a preview must hide and later restore. For an upgrade, that is its spawned
	/// object. For a native magazine, it is the last level with its renderer on (none when there
	/// are no meshes). For a native stock, it is the stock root. Otherwise it is the rail's
	/// attached object.
	/// </summary>
	public virtual void CachePreviewItem()
	{
		bool flag = true;
		previewResetNative = false;
		previewResetItem = null;
		switch (previewType)
		{
		case AttachmentConnectionType.Upgrade:
			previewResetItem = upgradeIndicators[activeUpgradePointIndex].attachedObject;
			previewUpgrade = upgradeIndicators[activeUpgradePointIndex];
			flag = false;
			break;
		case AttachmentConnectionType.Magazine:
			if (nativeMagazineActive)
			{
				previewResetNative = true;
				if (!magazineOverride)
				{
					GameObject[] array = nativeMagazineLevels;
					int i = 0;
					for (int num = array.Length; i < num; i++)
					{
						if (array[i].GetComponent<Renderer>().enabled)
						{
							previewResetItem = array[i];
						}
					}
				}
				flag = false;
			}
			break;
		case AttachmentConnectionType.Stock:
			if (nativeStockActive)
			{
				previewResetNative = true;
				if ((bool)nativeStockRoot)
				{
					previewResetItem = nativeStockRoot;
				}
				flag = false;
			}
			break;
		}
		if (flag)
		{
			previewResetItem = attachIndicators[activeAttachPointIndex].attachedObject;
		}
	}

	/// <summary>
	/// During an upgrade preview this hides or shows the upgrade and anything on its rails, and
	/// disables those rail indicators while hidden. The point's mesh is shown while hidden and on
	/// restore unless the upgrade hides it. Other previews toggle only the cached object.
	/// </summary>
	public virtual void SetActiveAttachmentVisibility(bool display)
	{
		if (previewType == AttachmentConnectionType.Upgrade)
		{
			if ((bool)previewResetItem)
			{
				previewUpgrade.attachedObject.SetActive(display);
				if (previewUpgrade.attachIndicators != null)
				{
					AttachmentIndicator[] array = previewUpgrade.attachIndicators;
					int i = 0;
					for (int num2 = array.Length; i < num2; i++)
					{
						if ((bool)array[i].attachedObject)
						{
							array[i].attachedObject.SetActive(display);
						}
						if (!display)
						{
							((Indicator)array[i]).DisableIndicator();
						}
					}
				}
				bool flag = true;
				if ((bool)previewUpgrade.attachedMesh)
				{
					if (display && DoesUpgradeDisableMesh(previewUpgrade, previewUpgrade.attachment))
					{
						flag = false;
					}
					previewUpgrade.attachedMesh.SetActive(flag);
				}
			}
		}
		else if (previewResetNative && previewType == AttachmentConnectionType.Magazine)
		{
			if ((bool)previewResetItem)
			{
				previewResetItem.gameObject.SetActive(display);
			}
		}
		else
		{
			previewResetItem.SetActive(display);
		}
	}

	/// <summary>
	/// Caches and hides the fitted upgrade if there is one, destroys any earlier preview, switches
	/// to preview mode, spawns the candidate and starts the pulsing material.
	/// </summary>
	public virtual void PreviewUpgrade(UpgradeAttachment upgradeToPreview)
	{
		previewType = AttachmentConnectionType.Upgrade;
		if ((bool)upgradeIndicators[activeUpgradePointIndex].attachedObject)
		{
			CachePreviewItem();
			SetActiveAttachmentVisibility(false);
		}
		else
		{
			previewUpgrade = upgradeIndicators[activeUpgradePointIndex];
			previewResetItem = null;
		}
		RemoveAttachmentPreview();
		previewAttachment = true;
		AddUpgrade(upgradeToPreview);
		StartCoroutine(SetPreviewMaterial());
	}

	/// <summary>
	/// Only an occupied point needs its current item cached and hidden. The rest mirrors
	/// PreviewUpgrade, with the attachment going through the normal AddAttachment path in preview
	/// mode.
	/// </summary>
	public virtual void PreviewAttachment(Attachment attachmentToPreview)
	{
		bool flag = CheckIfRailFree();
		previewType = activeAttachmentConnectionType;
		if (!flag)
		{
			CachePreviewItem();
			SetActiveAttachmentVisibility(false);
		}
		else
		{
			previewResetItem = null;
		}
		RemoveAttachmentPreview();
		previewAttachment = true;
		SetRequestedAttachment(attachmentToPreview);
		AddAttachment();
		StartCoroutine(SetPreviewMaterial());
	}

	/// <summary>
	/// Gives every renderer of the preview a Mobile/Vertex Colored material, then pulses the green
	/// channel each frame until previewItem is destroyed. PingPong(0.9·t, 0.8)·0.3 + 0.7 ranges
	/// from 0.7 to 0.94. The base colour is the first material's _Color.
	/// </summary>
	public virtual IEnumerator SetPreviewMaterial()
	{
		if ((bool)previewItem)
		{
			Array componentsInChildren = (Array)(System.Array)previewItem.GetComponentsInChildren(typeof(Renderer));
			previewMaterials = new Material[componentsInChildren.length];
			for (int i = 0; i < previewMaterials.Length; i++)
			{
				Renderer renderer = componentsInChildren[i] as Renderer;
				previewMaterials[i] = renderer.material;
				previewMaterials[i].shader = Shader.Find("Mobile/Vertex Colored");
			}
			Color color = previewMaterials[0].GetColor("_Color");
			while ((bool)previewItem)
			{
				int num = 0;
				color.g = Mathf.PingPong(0.3f * (3 * Time.time), 0.8f) * 0.3f + 0.7f;
				while (num < previewMaterials.Length)
				{
					previewMaterials[num].SetColor("_Color", color);
					num++;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// Sets the point's mesh to match whatever upgrade is really fitted: hidden only if one is
	/// fitted and it is "!"-marked.
	/// </summary>
	public virtual void CleanupUpgradePreview()
	{
		if ((bool)previewUpgrade.attachedMesh)
		{
			bool flag = true;
			if ((bool)previewUpgrade.attachedObject && DoesUpgradeDisableMesh(previewUpgrade, previewUpgrade.attachment))
			{
				flag = false;
			}
			previewUpgrade.attachedMesh.SetActive(flag);
		}
	}

	/// <summary>
	/// Destroys the preview first, then leaves preview mode so later adds are real, restores any
	/// hidden item and resets the upgrade mesh.
	/// </summary>
	public virtual void CleanupAttachmentPreview()
	{
		RemoveAttachmentPreview();
		if (GlobalControl.debugDisplay)
		{
			Debug.Log("Cleaning up attachment preview!");
		}
		if (previewAttachment || previewUpgrade != null)
		{
			previewAttachment = false;
			if ((bool)previewResetItem)
			{
				if (GlobalControl.debugDisplay)
				{
					Debug.Log("Resetting attachment visibility");
				}
				SetActiveAttachmentVisibility(true);
				previewResetItem = null;
				previewResetNative = false;
			}
			if (previewUpgrade != null)
			{
				CleanupUpgradePreview();
				previewUpgrade = null;
			}
		}
	}

	/// <summary>
	/// Lets the preview's logic shut down before the object is destroyed.
	/// </summary>
	public virtual void RemoveAttachmentPreview()
	{
		if ((bool)previewItem)
		{
			((Attachment_BaseLogic)previewItem.GetComponent(typeof(Attachment_BaseLogic))).KillAttachment();
			UnityEngine.Object.Destroy(previewItem);
		}
	}

	/// <summary>
	/// Empties the selected attach point. flag marks a native stock or magazine, and flag2 decides
	/// whether a spawned object is destroyed. A native stock is only hidden; a native magazine is
	/// hidden, and a spawned magazine is destroyed if one exists. With neither a native part nor an
	/// attached object, it returns at once.
	/// </summary>
	public virtual void RemoveAttachment()
	{
		bool flag = false;
		bool flag2 = true;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Stock && nativeStockActive)
		{
			flag = true;
			flag2 = false;
		}
		if (activeAttachmentConnectionType == AttachmentConnectionType.Magazine && nativeMagazineActive)
		{
			if ((bool)attachIndicators[activeAttachPointIndex].attachedObject)
			{
				flag2 = true;
			}
			else
			{
				flag2 = false;
			}
			flag = true;
		}
		if (!attachIndicators[activeAttachPointIndex].attachedObject && !flag)
		{
			return;
		}
		switch (activeAttachmentConnectionType)
		{
		case AttachmentConnectionType.Stock:
			if (nativeStockActive && (bool)nativeStockRoot)
			{
				nativeStockActive = false;
				nativeStockRoot.SetActive(false);
				((Attachment_BaseLogic)nativeStockRoot.GetComponent(typeof(Attachment_BaseLogic))).KillAttachment();
			}
			break;
		// Picatinny removal clears a sight only from an upward-facing rail, matching how
		// AddAttachment registered it, and clears the launcher and flashlight globals.
		case AttachmentConnectionType.Picatinny:
			switch (attachIndicators[activeAttachPointIndex].attachment.attachmentType)
			{
			case AttachmentType.Scope:
			case AttachmentType.ReflexScope:
			case AttachmentType.SniperScope:
			case AttachmentType.IronSights:
				if (GetRailDirection(attachIndicators[activeAttachPointIndex].attachPoint) == Direction.Up)
				{
					RemoveActiveScope();
				}
				break;
			}
			if (GlobalControl.DoesAttachmentContainType(attachIndicators[activeAttachPointIndex].attachment, AttachmentType.Launcher))
			{
				GlobalControl.ACTIVELAUNCHER = null;
			}
			if (GlobalControl.DoesAttachmentContainType(attachIndicators[activeAttachPointIndex].attachment, AttachmentType.Flashlight))
			{
				GlobalControl.ACTIVEFLASHLIGHT = null;
			}
			break;
		case AttachmentConnectionType.Magazine:
			if (!nativeMagazineActive)
			{
				break;
			}
			nativeMagazineActive = false;
			// Clearing the swap flag here means replacing a native magazine is not reported by
			// CheckForSwap.
			attachmentRemoved = false;
			if (!magazineOverride)
			{
				GameObject[] array = nativeMagazineLevels;
				int i = 0;
				for (int num = array.Length; i < num; i++)
				{
					array[i].GetComponent<Renderer>().enabled = false;
				}
			}
			break;
		}
		if (flag2)
		{
			KillAttachment(attachIndicators[activeAttachPointIndex]);
			attachIndicators[activeAttachPointIndex].attachment = null;
		}
	}

	/// <summary>
	/// Removes the attachment's stat bonus, tells its hierarchy to shut down, drops its camouflage
	/// entry, destroys it, and clears its saved name at the index found by reference in
	/// attachIndicators.
	/// </summary>
	public virtual void KillAttachment(AttachmentIndicator attachmentToKill)
	{
		GlobalControl.SELFREFERENCE.RemoveAttachmentBonus(attachmentToKill.attachment, GlobalControl.ACTIVEWEAPON.weaponID);
		attachmentToKill.attachedObject.BroadcastMessage("KillAttachment", false, SendMessageOptions.DontRequireReceiver);
		RemoveCamoItem(attachmentToKill.attachedObject);
		UnityEngine.Object.Destroy(attachmentToKill.attachedObject);
		attachmentToKill.attachedObject = null;
		if (useSimControls)
		{
			SetIndicatorDisplay(true);
		}
		for (int i = 0; i < attachIndicators.Length; i++)
		{
			if (RuntimeServices.EqualityOperator(attachIndicators[i], attachmentToKill))
			{
				storageManager.weaponConfig.railAttachmentNames[i] = null;
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing when no upgrade is fitted. It undoes a built-in attachment's globals and bonus,
	/// destroys the upgrade, and clears its config entry. Then it rebuilds the names of the rails
	/// the upgrade added (rail name plus point name, as in AddNewIndicators) and removes them
	/// through RemoveFromCachedArrays.
	/// </summary>
	public virtual void RemoveUpgrade()
	{
		UpgradeIndicator upgradeIndicator = upgradeIndicators[activeUpgradePointIndex];
		if (!upgradeIndicator.attachedObject)
		{
			return;
		}
		int num = 0;
		UpgradeAttachment attachment = upgradeIndicator.attachment;
		int num2 = attachment.railNames.Length;
		GameObject gameObject = null;
		string name = upgradeIndicator.attachPoint.name;
		string shortNameOfItem = GlobalControl.ACTIVEWEAPON.shortNameOfItem;
		if (!RuntimeServices.EqualityOperator(attachment.embeddedAttachment, GlobalControl.attachment_None))
		{
			switch (attachment.embeddedAttachment.attachmentType)
			{
			case AttachmentType.Scope:
			case AttachmentType.ReflexScope:
			case AttachmentType.SniperScope:
			case AttachmentType.IronSights:
				// Unlike rail attachments, a built-in sight is cleared without checking rail
				// direction, matching AddUpgrade, which registers it without that check.
				RemoveActiveScope();
				break;
			}
			if (GlobalControl.DoesAttachmentContainType(attachment.embeddedAttachment, AttachmentType.Launcher))
			{
				GlobalControl.ACTIVELAUNCHER = null;
			}
			if (GlobalControl.DoesAttachmentContainType(attachment.embeddedAttachment, AttachmentType.Flashlight))
			{
				GlobalControl.ACTIVEFLASHLIGHT = null;
			}
			GlobalControl.SELFREFERENCE.RemoveAttachmentBonus(attachment.embeddedAttachment, GlobalControl.ACTIVEWEAPON.weaponID);
		}
		((Attachment_BaseLogic)upgradeIndicator.attachedObject.GetComponent(typeof(Attachment_BaseLogic))).KillAttachment();
		UnityEngine.Object.Destroy(upgradeIndicator.attachedObject);
		upgradeIndicator.attachedObject = null;
		upgradeIndicator.attachment = null;
		SetIndicatorDisplay(true);
		storageManager.weaponConfig.upgradeNames[activeUpgradePointIndex] = null;
		string[] array = new string[num2];
		string text = shortNameOfItem + "/Z_Weapon/";
		string text2 = null;
		for (num = 0; num < num2; num++)
		{
			text2 = attachment.railNames[num] + name;
			gameObject = this.transform.Find(text + text2).gameObject;
			if ((bool)gameObject)
			{
				array[num] = text2;
			}
		}
		// The point's own mesh comes back once the upgrade is gone.
		if ((bool)upgradeIndicators[activeUpgradePointIndex].attachedMesh)
		{
			upgradeIndicators[activeUpgradePointIndex].attachedMesh.SetActive(true);
		}
		RemoveFromCachedArrays(array);
	}

	public virtual Direction GetActiveRailDirection()
	{
		return GetRailDirection(attachIndicators[activeAttachPointIndex].attachPoint);
	}

	/// <summary>
	/// Picks whichever of world up, down, right or left has the largest dot product with the rail's
	/// up vector; on a tie the earlier axis wins. Example: rail.up (0.6, 0.8, 0) scores 0.8 for up
	/// and 0.6 for right, so Up. A rail whose up is (0, 0, 1) scores 0 on all four, so Up.
	/// </summary>
	public virtual Direction GetRailDirection(Transform rail)
	{
		Direction result = default(Direction);
		Vector3[] array = new Vector3[4] { Vector3.up, Vector3.down, Vector3.right, Vector3.left };
		float num = float.NegativeInfinity;
		Vector3 vector = Vector3.up;
		foreach (Vector3 vector2 in array)
		{
			float num2 = Vector3.Dot(rail.up, vector2);
			if (!(num2 <= num))
			{
				num = num2;
				vector = vector2;
			}
		}
		Vector3 vector3 = vector;
		if (vector3 == Vector3.up)
		{
			result = Direction.Up;
		}
		else if (vector3 == Vector3.down)
		{
			result = Direction.Down;
		}
		else if (vector3 == Vector3.right)
		{
			result = Direction.Right;
		}
		else if (vector3 == Vector3.left)
		{
			result = Direction.Left;
		}
		return result;
	}

	public virtual UpgradeAttachment GetUpgradeOnRail()
	{
		return upgradeIndicators[activeUpgradePointIndex].attachment;
	}

	public virtual Attachment GetAttachmentOnRail()
	{
		return attachIndicators[activeAttachPointIndex].attachment;
	}

	/// <summary>
	/// Reads the selected item's stored name, which carries a "#" once SetAttachmentCamouflage has
	/// applied camouflage.
	/// </summary>
	public virtual bool CheckIfActiveItemHasCamo()
	{
		string text = null;
		text = ((activeAttachmentConnectionType != AttachmentConnectionType.Upgrade) ? attachIndicators[activeAttachPointIndex].attachName : upgradeIndicators[activeUpgradePointIndex].attachName);
		return CheckIfAttachmentHasCamo(text);
	}

	public virtual void SetRequestedAttachment(Attachment attachment)
	{
		requestedAttachment = attachment;
	}

	/// <summary>
	/// Returns the previous selection to the unselected look before marking the current point as
	/// selected, so only one indicator appears selected.
	/// </summary>
	public virtual void SetActiveIndicator()
	{
		if (previousSelection != null)
		{
			previousSelection.ResetIndicator();
			previousSelection.ShowUnselected();
		}
		Indicator indicator = null;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Upgrade)
		{
			indicator = upgradeIndicators[activeUpgradePointIndex];
		}
		else
		{
			indicator = attachIndicators[activeAttachPointIndex];
		}
		indicator.ResetIndicator();
		indicator.ShowSelected();
		previousSelection = indicator;
	}

	public virtual void PlaceIndicator()
	{
		SetActiveIndicator();
	}

	/// <summary>
	/// Hides the lens child, whose path depends on mode: "M_Lens_Range" in sim modes, "M_Lens"
	/// otherwise. If it is missing, nothing happens.
	/// </summary>
	public virtual void InitialiseScopeLens(Transform scopeObject, string nameOfItem)
	{
		Transform transform = null;
		if (useSimControls)
		{
			transform = scopeObject.transform.Find("P_" + nameOfItem + "/M_Lens_Range");
		}
		else
		{
			transform = scopeObject.transform.Find("P_" + nameOfItem + "/M_Lens");
		}
		if ((bool)transform)
		{
			transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The first sight becomes active. After that, a sight on a scope rail becomes active and
	/// pushes the old one to secondary; any other sight becomes secondary, replacing the previous
	/// secondary.
	/// </summary>
	public virtual void SetupScopeAttachment(Attachment selectedScope, bool scopeRail)
	{
		if (GlobalControl.ACTIVESCOPE == null)
		{
			GlobalControl.ACTIVESCOPE = selectedScope;
		}
		else if (scopeRail)
		{
			GlobalControl.SECONDARYSCOPE = GlobalControl.ACTIVESCOPE;
			GlobalControl.ACTIVESCOPE = selectedScope;
		}
		else
		{
			GlobalControl.SECONDARYSCOPE = selectedScope;
		}
	}

	/// <summary>
	/// Classifies each point by the first keyword in its name (stock, barrel, magazine, rail).
	/// Points of the requested type show unselected, all others locked. Names with no keyword keep
	/// the enum's default type. A stock slot without compatible stocks is reset but neither shown
	/// locked nor unselected. Upgrade points unlock only when filtering for Upgrade.
	/// </summary>
	public virtual void FilterIndicatorByType(AttachmentConnectionType typeToFilter)
	{
		Indicator indicator = null;
		IEnumerator enumerator = attachIndicators.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Indicator))
			{
				current = RuntimeServices.Coerce(current, typeof(Indicator));
			}
			indicator = (Indicator)current;
			if (indicator == null)
			{
				continue;
			}
			string text = indicator.attachPoint.name.ToLower();
			AttachmentConnectionType attachmentConnectionType = default(AttachmentConnectionType);
			bool flag = true;
			bool flag2 = true;
			if (flag2 == text.Contains("stock"))
			{
				attachmentConnectionType = AttachmentConnectionType.Stock;
				if (!weaponHasCompatibleStocks)
				{
					flag = false;
				}
			}
			else if (flag2 == text.Contains("barrel"))
			{
				attachmentConnectionType = AttachmentConnectionType.Barrel;
			}
			else if (flag2 == text.Contains("magazine"))
			{
				attachmentConnectionType = AttachmentConnectionType.Magazine;
			}
			else if (flag2 == text.Contains("rail"))
			{
				attachmentConnectionType = AttachmentConnectionType.Picatinny;
			}
			indicator.ResetIndicator();
			if (flag)
			{
				if (attachmentConnectionType != typeToFilter)
				{
					indicator.ShowLocked();
				}
				else
				{
					indicator.ShowUnselected();
				}
			}
		}
		if (!weaponHasUpgrades)
		{
			return;
		}
		IEnumerator enumerator2 = upgradeIndicators.GetEnumerator();
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is Indicator))
			{
				current2 = RuntimeServices.Coerce(current2, typeof(Indicator));
			}
			indicator = (Indicator)current2;
			if (indicator != null)
			{
				indicator.ResetIndicator();
				if (typeToFilter != AttachmentConnectionType.Upgrade)
				{
					indicator.ShowLocked();
				}
				else
				{
					indicator.ShowUnselected();
				}
			}
		}
	}

	public virtual bool CheckForNative(AttachmentConnectionType typeToTest)
	{
		bool result = false;
		switch (typeToTest)
		{
		case AttachmentConnectionType.Stock:
			if ((bool)nativeStockRoot)
			{
				result = true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Stock, Barrel and Magazine map straight to slots 0 to 2 if present. Other directions take
	/// the first indicator whose name contains "rail" and that faces that way. Returns whether one
	/// was found and, with setOnFind, selects it.
	/// </summary>
	public virtual bool SearchForRailDirection(Direction dir, bool setOnFind)
	{
		int num = -1;
		bool result = false;
		switch (dir)
		{
		case Direction.Stock:
			if (attachIndicators[0] != null)
			{
				num = 0;
			}
			break;
		case Direction.Barrel:
			if (attachIndicators[1] != null)
			{
				num = 1;
			}
			break;
		case Direction.Magazine:
			if (attachIndicators[2] != null)
			{
				num = 2;
			}
			break;
		default:
		{
			for (int i = 0; i < attachIndicators.Length; i++)
			{
				if (attachIndicators[i] != null && attachIndicators[i].attachPoint.name.ToLower().Contains("rail") && GetRailDirection(attachIndicators[i].attachPoint) == dir)
				{
					num = i;
					break;
				}
			}
			break;
		}
		}
		if (num > -1)
		{
			result = true;
			if (setOnFind)
			{
				SetAttachmentIndex(attachIndicators[num].attachPoint.gameObject);
			}
		}
		return result;
	}

	/// <summary>
	/// Prefers the first upward-facing rail, else the first rail of any direction. Only when no
	/// rail exists and the weapon has upgrades does it do the same over unlocked upgrade points.
	/// </summary>
	public virtual void SetDefaultRail()
	{
		int num = -1;
		for (int i = 0; i < attachIndicators.Length; i++)
		{
			if (attachIndicators[i] != null && attachIndicators[i].attachPoint.name.ToLower().Contains("rail"))
			{
				if (GetRailDirection(attachIndicators[i].attachPoint) == Direction.Up)
				{
					num = i;
					break;
				}
				if (num < 0)
				{
					num = i;
				}
			}
		}
		if (num < 0 && weaponHasUpgrades)
		{
			for (int j = 0; j < upgradeIndicators.Length; j++)
			{
				if (upgradeIndicators[j] != null && upgradeIndicators[j].pointUnlocked)
				{
					if (GetRailDirection(upgradeIndicators[j].attachPoint) == Direction.Up)
					{
						num = j;
						break;
					}
					if (num < 0)
					{
						num = j;
					}
				}
			}
			if (num > -1)
			{
				SetUpgradeAttachmentIndex(upgradeIndicators[num].attachPoint.gameObject);
			}
		}
		else
		{
			SetAttachmentIndex(attachIndicators[num].attachPoint.gameObject);
		}
	}

	/// <summary>
	/// Selects the first generic rail (index 3 on) that has nothing attached, returning whether one
	/// was found.
	/// </summary>
	public virtual bool FindFirstAvailableRail()
	{
		bool result = false;
		for (int i = 3; i < attachIndicators.Length; i++)
		{
			AttachmentIndicator attachmentIndicator = attachIndicators[i];
			if (attachmentIndicator != null && attachmentIndicator.attachedObject == null)
			{
				SetAttachmentIndex(attachmentIndicator.attachPoint.gameObject);
				result = true;
				break;
			}
		}
		return result;
	}

	public virtual void ForceSelectWarsawPoint()
	{
		SetUpgradeAttachmentIndex(warsawRailPoint.attachPoint.gameObject);
	}

	/// <summary>
	/// For Upgrade it keeps the current upgrade index (0 at start) and does nothing without
	/// upgrades. Other types map to slot 0, 1, 2 or the first generic rail at 3, checked only
	/// against the array length.
	/// </summary>
	public virtual void SetFirstRailOfType(AttachmentConnectionType connectionType)
	{
		int num = -1;
		if (connectionType == AttachmentConnectionType.Upgrade)
		{
			if (weaponHasUpgrades)
			{
				if (activeUpgradePointIndex < 0)
				{
					num = 0;
				}
				else
				{
					num = activeUpgradePointIndex;
				}
				SetUpgradeAttachmentIndex(upgradeIndicators[num].attachPoint.gameObject);
			}
			return;
		}
		switch (connectionType)
		{
		case AttachmentConnectionType.Stock:
			num = 0;
			break;
		case AttachmentConnectionType.Barrel:
			num = 1;
			break;
		case AttachmentConnectionType.Magazine:
			num = 2;
			break;
		default:
			num = 3;
			break;
		}
		if (num < attachIndicators.Length)
		{
			SetAttachmentIndex(attachIndicators[num].attachPoint.gameObject);
		}
		else if (GlobalControl.debugDisplay)
		{
			Debug.Log("No attach points available!");
		}
	}

	/// <summary>
	/// Demo builds unlock every point; otherwise each point asks the ownership checks, which
	/// currently return true.
	/// </summary>
	public virtual void SetRailOwnership()
	{
		int num = 0;
		num = 0;
		while (num < attachIndicators.Length)
		{
			if (attachIndicators[num] != null)
			{
				if (GlobalControl.DEMOBUILD)
				{
					attachIndicators[num].pointUnlocked = true;
				}
				else
				{
					attachIndicators[num].pointUnlocked = CheckBasicOwnership(num);
				}
			}
			num++;
		}
		if (!weaponHasUpgrades)
		{
			return;
		}
		for (num = 0; num < upgradeIndicators.Length; num++)
		{
			if (upgradeIndicators[num] != null)
			{
				if (GlobalControl.DEMOBUILD)
				{
					upgradeIndicators[num].pointUnlocked = true;
				}
				else
				{
					upgradeIndicators[num].pointUnlocked = CheckUpgradeOwnership(GetRailDirection(upgradeIndicators[num].attachPoint));
				}
			}
		}
	}

	/// <summary>
	/// Upgrade points map by rail direction to the top, foregrip or side-mount upgrades, and slots
	/// 0 to 2 to stock, barrel and capacity. Generic rails get null.
	/// </summary>
	public virtual AttributeUpgrade GetActiveUpgradeAttribute()
	{
		AttributeUpgrade result = null;
		if (activeAttachmentConnectionType == AttachmentConnectionType.Upgrade)
		{
			Direction railDirection = GetRailDirection(upgradeIndicators[activeUpgradePointIndex].attachPoint);
			if (railDirection == Direction.Up)
			{
				result = GlobalControl.attributeUpgrade_TopMount;
			}
			else if (railDirection == Direction.Down)
			{
				result = GlobalControl.attributeUpgrade_ForegripMount;
			}
			else if (railDirection == Direction.Left)
			{
				result = GlobalControl.attributeUpgrade_SideMount1;
			}
			else if (railDirection == Direction.Right)
			{
				result = GlobalControl.attributeUpgrade_SideMount2;
			}
		}
		else
		{
			switch (activeAttachPointIndex)
			{
			case 0:
				result = GlobalControl.attributeUpgrade_StockMount;
				break;
			case 1:
				result = GlobalControl.attributeUpgrade_BarrelMount;
				break;
			case 2:
				result = GlobalControl.attributeUpgrade_ExtCapacity2;
				break;
			}
		}
		return result;
	}

	public virtual bool IsActiveRailOwned()
	{
		bool result = default(bool);
		result = ((activeAttachmentConnectionType != AttachmentConnectionType.Upgrade) ? attachIndicators[activeAttachPointIndex].pointUnlocked : upgradeIndicators[activeUpgradePointIndex].pointUnlocked);
		return result;
	}

	/// <summary>
	/// Builds the category list shown for this weapon. Example: a weapon with magazine, barrel, two
	/// rails, compatible stocks, no upgrades and not an alternate yields Ammo, Magazines,
	/// Accessories, Scopes, Barrel, Stocks, Camo.
	/// </summary>
	public virtual string[] GenerateCategoryArray()
	{
		Array array = new Array();
		array.Add("Ammo");
		if (attachIndicators[2] != null)
		{
			array.Add("Magazines");
		}
		if (attachIndicators.Length > 3 || weaponHasUpgrades)
		{
			array.Add("Accessories");
		}
		if (attachIndicators.Length > 3 || weaponHasUpgrades)
		{
			array.Add("Scopes");
		}
		if (hasWarsawRail)
		{
			array.Add("Warsaw");
		}
		if (attachIndicators[1] != null)
		{
			array.Add("Barrel");
		}
		if (weaponHasCompatibleStocks)
		{
			array.Add("Stocks");
		}
		if (weaponHasUpgrades)
		{
			array.Add("Modpoint");
		}
		if (!GlobalControl.ACTIVEWEAPON.isAlternate)
		{
			array.Add("Camo");
		}
		return (string[])array.ToBuiltin(typeof(string));
	}

	/// <summary>
	/// Indicator UI objects are parented under UI-Master rather than under the weapon, so they are
	/// destroyed explicitly here.
	/// </summary>
	public virtual void OnDestroy()
	{
		Indicator indicator = null;
		IEnumerator enumerator = attachIndicators.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Indicator))
			{
				current = RuntimeServices.Coerce(current, typeof(Indicator));
			}
			indicator = (Indicator)current;
			if (indicator != null)
			{
				UnityEngine.Object.Destroy(indicator.indRoot);
			}
		}
		if (!weaponHasUpgrades)
		{
			return;
		}
		IEnumerator enumerator2 = upgradeIndicators.GetEnumerator();
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is Indicator))
			{
				current2 = RuntimeServices.Coerce(current2, typeof(Indicator));
			}
			indicator = (Indicator)current2;
			if (indicator != null)
			{
				UnityEngine.Object.Destroy(indicator.indRoot);
			}
		}
	}

	/// <summary>
	/// Includes inactive children, so colliders on hidden parts of the prefab are disabled too, and
	/// then hides the whole indicator.
	/// </summary>
	public virtual void DeactivateIndicatorColliders(GameObject parentObject)
	{
		Array array = (Array)(System.Array)parentObject.GetComponentsInChildren(typeof(BoxCollider), true);
		BoxCollider[] array2 = null;
		array2 = (BoxCollider[])array.ToBuiltin(typeof(BoxCollider));
		BoxCollider[] array3 = array2;
		int i = 0;
		for (int num = array3.Length; i < num; i++)
		{
			((Collider)array3[i]).enabled = false;
		}
		parentObject.SetActive(false);
	}

	/// <summary>
	/// Looks for an upgrade point named with "scope" when searching Up and "grip" otherwise,
	/// selects it as a side effect, and returns its compatible upgrades. Returns an empty Array
	/// when none is found.
	/// </summary>
	public virtual Array GetCompatibleUpgradesForDirection(Direction searchDirection)
	{
		bool flag = false;
		string value = "grip";
		Array array = new Array();
		if (searchDirection == Direction.Up)
		{
			value = "scope";
		}
		if (weaponHasUpgrades)
		{
			for (int i = 0; i < upgradeIndicators.Length; i++)
			{
				if (upgradeIndicators[i] != null && upgradeIndicators[i].attachPoint.name.ToLower().Contains(value))
				{
					SetUpgradeAttachmentIndex(upgradeIndicators[i].attachPoint.gameObject);
					flag = true;
					break;
				}
			}
			if (flag)
			{
				array = GetUpgradesForCurrentPoint();
			}
		}
		return array;
	}

	/// <summary>
	/// More than three entries means at least one generic or upgrade-added rail exists beyond the
	/// fixed slots.
	/// </summary>
	public virtual bool TestForRailPoint()
	{
		bool result = false;
		if (attachIndicators.Length > 3)
		{
			result = true;
		}
		return result;
	}

	public virtual bool CanWeaponAttachRail()
	{
		return weaponHasUpgrades;
	}

	/// <summary>
	/// Returns the upgrades listed under the selected point's "A_" children in Awake.
	/// </summary>
	public virtual Array GetUpgradesForCurrentPoint()
	{
		return (Array)(System.Array)upgradeIndicators[activeUpgradePointIndex].compatibleUpgrades;
	}
}
