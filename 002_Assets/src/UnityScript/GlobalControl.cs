public partial class GlobalControl : UnityEngine.MonoBehaviour
{
    internal sealed partial class bu : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
    {
        internal sealed partial class bv : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Holds the iterator over Run. It is created on the first MoveNext call, so none of
            /// Run's steps execute until the enumerator is first advanced.
            /// </summary>
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> steps;
            
            /// <summary>
            /// Each call advances Run by one step and passes that step's value on through Yield(2,
            /// ...). When Run has no more steps, YieldDefault(1) is called and false ends the
            /// enumeration. Every enumerator in this class drives its Run the same way.
            /// </summary>
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            /// <summary>
            /// The weapon shown by the store is loaded in order: the common bundle first, then any
            /// existing case or store bundle is released, then the new bundle is requested and
            /// polled for.
            /// </summary>
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> Run()
            {
                // UnityEngine.Object converts to false when null or destroyed. Yielding the
                // Coroutine returned by StartCoroutine makes this routine wait until
                // CheckCommonBundle has finished.
                if (!GlobalControl.commonBundle)
                    yield return aia.StartCoroutine(aia.CheckCommonBundle());
                // Any bundle already held is released before the request. If weaponBundle stayed
                // set through the request, the wait loop at the end would exit at once with the
                // old bundle still in place.
                if (GlobalControl.caseWeaponBundle)
                    aia.UnloadCaseWeaponBundle();
                if (GlobalControl.weaponBundle)
                    aia.UnloadStoreWeaponBundle();
                // The short name is saved under the "StoreWeaponBundle" key before the asset is
                // requested, so it is stored even if the bundle never arrives.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("StoreWeaponBundle", ahz.shortNameOfItem);
                // The bundle name is the weaponPack enum name plus "_Store" plus the update
                // suffix. The asset name is "Weapon_" + shortNameOfItem + "_Store". For example,
                // pack "PackA", short name "M4" and suffix "S" give bundle "PackA_StoreS" and
                // asset "Weapon_M4_Store". BundleRetrieved receives the result.
                AssetLibrary.GetAsset(((System.Enum) ahz.weaponPack).ToString() + "_Store" + GlobalControl.PARSEBundleUpdateSuffix, "Weapon_" + ahz.shortNameOfItem + "_Store", new System.Action<UnityEngine.AssetBundle>(aia.BundleRetrieved));
                // Polls once per frame. There is no time limit, so the routine keeps running until
                // weaponBundle is set.
                while (!GlobalControl.weaponBundle)
                    yield return null;
            }
        }
    }
    
    [System.Serializable]
    internal sealed class CaseBundleLoader : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
    {
        internal Weapon weapon;
        
        internal GlobalControl owner;
        
        public CaseBundleLoader(Weapon weapon, GlobalControl self_) : base()
        {
            this.weapon = weapon;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> GetEnumerator()
        {
            return new CaseBundleLoaderEnumerator(weapon, owner);
        }
        
        [System.Serializable]
        internal sealed class CaseBundleLoaderEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
        {
            internal Weapon weapon;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> steps;
            
            public CaseBundleLoaderEnumerator(Weapon weapon, GlobalControl self_) : base()
            {
                this.weapon = weapon;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            /// <summary>
            /// Follows the same order as the store loader, but it releases and waits on only
            /// caseWeaponBundle. The result goes to CaseBundleRetrieved, so the store weapon bundle
            /// is left untouched.
            /// </summary>
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> Run()
            {
                if (!GlobalControl.commonBundle)
                    yield return owner.StartCoroutine(owner.CheckCommonBundle());
                if (GlobalControl.caseWeaponBundle)
                    owner.UnloadCaseWeaponBundle();
                UnityEngine.Debug.Log("-------------------------------------------------------GLOBALCONTROL retriving the Case asset, " + weapon.shortNameOfItem);
                // Requests the same bundle and asset names as the store weapon load (pack +
                // "_Store" + suffix, "Weapon_<short name>_Store"). Only the callback, and the
                // field it fills, differ.
                AssetLibrary.GetAsset(((System.Enum) weapon.weaponPack).ToString() + "_Store" + GlobalControl.PARSEBundleUpdateSuffix, "Weapon_" + weapon.shortNameOfItem + "_Store", new System.Action<UnityEngine.AssetBundle>(owner.CaseBundleRetrieved));
                // Waits frame by frame for CaseBundleRetrieved to set caseWeaponBundle. There is
                // no time limit.
                while (!GlobalControl.caseWeaponBundle)
                    yield return null;
            }
        }
    }
    
    [System.Serializable]
    internal sealed class TextureBundleLoader : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
    {
        internal Weapon weapon;
        
        internal GlobalControl owner;
        
        public TextureBundleLoader(Weapon weapon, GlobalControl self_) : base()
        {
            this.weapon = weapon;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> GetEnumerator()
        {
            return new TextureBundleLoaderEnumerator(weapon, owner);
        }
        
        [System.Serializable]
        internal sealed class TextureBundleLoaderEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
        {
            internal Weapon weapon;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> steps;
            
            public TextureBundleLoaderEnumerator(Weapon weapon, GlobalControl self_) : base()
            {
                this.weapon = weapon;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            /// <summary>
            /// Makes sure the common bundle is loaded, releases the previous texture bundle, then
            /// requests the purchased one and waits for textureBundle.
            /// </summary>
            private System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> Run()
            {
                if (!GlobalControl.commonBundle)
                    yield return owner.StartCoroutine(owner.CheckCommonBundle());
                if (GlobalControl.textureBundle)
                    owner.UnloadTextureBundle();
                // No update suffix is added here. Pack "PackA" with short name "M4" gives bundle
                // "PackA_Purchased" and asset "Weapon_M4_Purchased".
                AssetLibrary.GetAsset(((System.Enum) weapon.weaponPack).ToString() + "_Purchased", "Weapon_" + weapon.shortNameOfItem + "_Purchased", new System.Action<UnityEngine.AssetBundle>(owner.TextureBundleRetrieved));
                // Polls once per frame until TextureBundleRetrieved sets textureBundle. There is
                // no time limit.
                while (!GlobalControl.textureBundle)
                    yield return null;
            }
        }
    }
    
    [System.Serializable]
    internal sealed class RangeTextureLoader : Boo.Lang.GenericGenerator<object>
    {
        internal string rangeName;
        
        internal GlobalControl owner;
        
        public RangeTextureLoader(string rangeName, GlobalControl self_) : base()
        {
            this.rangeName = rangeName;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new RangeTextureLoaderEnumerator(rangeName, owner);
        }
        
        [System.Serializable]
        internal sealed class RangeTextureLoaderEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal string rangeName;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<object> steps;
            
            public RangeTextureLoaderEnumerator(string rangeName, GlobalControl self_) : base()
            {
                this.rangeName = rangeName;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            private System.Collections.Generic.IEnumerator<object> Run()
            {
                if (owner.rangeTextureBundle)
                    owner.UnloadRangeTextureBundle();
                // The asset always comes from the "CommonFiles" bundle. A rangeName of "Desert"
                // requests "Range_Desert_Textures", and the result goes to
                // RangeTextureBundleRetrieved.
                AssetLibrary.GetAsset("CommonFiles", "Range_" + rangeName + "_Textures", new System.Action<UnityEngine.AssetBundle>(owner.RangeTextureBundleRetrieved));
                // Yields null to wait one frame per check, until the callback sets the owner's
                // rangeTextureBundle.
                while (!owner.rangeTextureBundle)
                    yield return null;
            }
        }
    }
    
    [System.Serializable]
    internal sealed class PurchaseStarter : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal TransactionItem item;
        
        internal GlobalControl owner;
        
        public PurchaseStarter(TransactionItem item, GlobalControl self_) : base()
        {
            this.item = item;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new PurchaseStarterEnumerator(item, owner);
        }
        
        [System.Serializable]
        internal sealed class PurchaseStarterEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal TransactionItem item;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> steps;
            
            public PurchaseStarterEnumerator(TransactionItem item, GlobalControl self_) : base()
            {
                this.item = item;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> Run()
            {
                // A Pack whose first contained item is not visible is refused with a popup. This
                // reads items[0], so a Pack must carry at least one item.
                if (item.productType == CurrencyType.Pack && !item.items[0].itemVisible)
                {
                    owner.menuInterface.ShowRangeTutorialPopup(false, "Purchase unavailable, it would be cheaper to buy the rest of this pack individually.", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
                    yield break;
                }
                // Gifts skip the store flow entirely and are registered directly with the owner.
                if (item.productType == CurrencyType.Gift)
                {
                    owner.RegisterTransactionItem(item);
                    yield break;
                }
                AudioHandler.PlayUISound(AudioHandler.aUIEnterStore);
                // Purchase setup is checked only after the store sound has played, so the sound
                // plays even when the purchase cannot start.
                bool purchaseReady = owner.CheckPurchaseSetup();
                if (purchaseReady)
                {
                    UnityEngine.Debug.Log(" Purchasing is set up");
                    // The purchase coroutine is started on the owner and not yielded. This routine
                    // therefore ends at once without waiting for the purchase result.
                    if (NetworkTest.IsReachable)
                        owner.StartCoroutine(PurchaseHandler.selfReference.PurchaseItem(item));
                    else
                        owner.menuInterface.ShowRangeTutorialPopup(false, "No Network Connection available.", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
                    yield break;
                }
                UnityEngine.Debug.Log(" Purchasing isn't ready yet, Let's try setup again?");
                // Setup is retried only when the network is reachable. Otherwise the user sees the
                // no-connection popup and nothing is retried.
                if (!NetworkTest.IsReachable)
                {
                    owner.menuInterface.ShowRangeTutorialPopup(false, "No Network Connection available.", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
                    yield break;
                }
                PurchaseHandler.selfReference.RetryPurchasingSetup();
                // Runs at most ten passes of about one second each. The popup counts down from 10
                // to 1: when secondsWaited is 3, it reads "Please Wait 7 Seconds".
                for (int secondsWaited = 0; secondsWaited < 10F; secondsWaited++)
                {
                    owner.menuInterface.ShowRangeTutorialPopup(false, "Connecting to servers,\nPlease Wait " + (10 - secondsWaited) + " Seconds", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
                    yield return new UnityEngine.WaitForSeconds(1F);
                    // Success is checked after each one-second wait. Once product info arrives,
                    // the ready message stays up for one more second, then the purchase starts and
                    // the popups are hidden.
                    if (PurchaseHandler.selfReference.productInfoSuccessful)
                    {
                        owner.menuInterface.ShowRangeTutorialPopup(false, "Purchasing is ready, trying again now", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
                        yield return new UnityEngine.WaitForSeconds(1F);
                        owner.StartCoroutine(PurchaseHandler.selfReference.PurchaseItem(item));
                        owner.menuInterface.HideTutorialPopups();
                        yield break;
                    }
                }
                // Reached only when all ten passes end without product info. The check is
                // repeated, so the failure popup is skipped if the flag became true after the last
                // in-loop check.
                if (!PurchaseHandler.selfReference.productInfoSuccessful)
                    owner.menuInterface.ShowRangeTutorialPopup(false, "Purchasing has failed to initilise, please try again", new UnityEngine.Vector3(499.9769F, 0F, 0F), true, false, false, new CompilerGenerated.xi(owner.menuInterface.HideTutorialPopups));
            }
        }
    }
    
    [System.Serializable]
    internal sealed class StatComparison : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal int weaponID;
        
        internal StatisticDiffer[] statDiffers;
        
        internal string descriptorText;
        
        internal bool showText;
        
        internal bool showBonus;
        
        internal GlobalControl owner;
        
        public StatComparison(int weaponID, StatisticDiffer[] statDiffers, string descriptorText, bool showText, bool showBonus, GlobalControl self_) : base()
        {
            this.weaponID = weaponID;
            this.statDiffers = statDiffers;
            this.descriptorText = descriptorText;
            this.showText = showText;
            this.showBonus = showBonus;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new StatComparisonEnumerator(weaponID, statDiffers, descriptorText, showText, showBonus, owner);
        }
        
        [System.Serializable]
        internal sealed class StatComparisonEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal int weaponID;
            
            internal StatisticDiffer[] statDiffers;
            
            internal string descriptorText;
            
            internal bool showText;
            
            internal bool showBonus;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> steps;
            
            public StatComparisonEnumerator(int weaponID, StatisticDiffer[] statDiffers, string descriptorText, bool showText, bool showBonus, GlobalControl self_) : base()
            {
                this.weaponID = weaponID;
                this.statDiffers = statDiffers;
                this.descriptorText = descriptorText;
                this.showText = showText;
                this.showBonus = showBonus;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> Run()
            {
                // shownCount counts the slots already processed, so zero means the first slot.
                // usedIndices records the stat indices already given to a slot, so no stat is
                // shown twice.
                int shownCount = 0;
                int statIndex = 0;
                float largestDifference = 0F;
                int largestIndex = 0;
                UnityScript.Lang.Array usedIndices = new UnityScript.Lang.Array();
                // The differences array is indexed by stat index. The same index is passed to
                // GetCharacteristicInfo to get that stat's name, current value and maximum.
                float[] differences = owner.CompareStatsValues(weaponID);
                CharacteristicInfo info = null;
                StatisticDiffer[] differs = statDiffers;
                for (int differIndex = 0; differIndex < differs.Length; differIndex++)
                {
                    // Picks the nonzero difference with the largest magnitude among unused stats.
                    // The comparison is strict, so on a tie the earlier index wins. With
                    // differences [0, -5, 3], slot one gets index 1 (-5), slot two gets index 2
                    // (3), and slot three finds nothing.
                    foreach (float difference in differences)
                    {
                        if (UnityEngine.Mathf.Abs(difference) > 0 && !GlobalControl.ArrayContains(usedIndices, statIndex) && UnityEngine.Mathf.Abs(difference) > UnityEngine.Mathf.Abs(largestDifference))
                        {
                            largestDifference = difference;
                            largestIndex = statIndex;
                        }
                        statIndex++;
                    }
                    // Bars are filled only when showText is false. In text mode usedIndices never
                    // grows, and the scan above has no effect.
                    if (!showText)
                    {
                        if (UnityEngine.Mathf.Abs(largestDifference) > 0)
                        {
                            usedIndices.Push(largestIndex);
                            info = owner.GetCharacteristicInfo(weaponID, largestIndex);
                            // The shared STATDIFFERENCE is the difference as a percentage of the
                            // current value, rounded up. A current value of 40 and a difference of
                            // -5 give -12.5, which becomes -12. Each slot overwrites it, so it
                            // holds the last slot's value.
                            GlobalControl.STATDIFFERENCE = largestDifference / info.currentValue * 100;
                            GlobalControl.STATDIFFERENCE = UnityEngine.Mathf.Ceil(GlobalControl.STATDIFFERENCE);
                            // With showBonus the bar animates from the new value back to the
                            // current one. Otherwise it animates from current to current plus
                            // difference. Either way the animation takes 0.75 seconds against the
                            // stat's maximum.
                            if (showBonus)
                                owner.StartCoroutine(differs[differIndex].LerpBar(info.name, info.currentValue + largestDifference, info.currentValue, info.maxValue, 0.75F, false));
                            else
                                owner.StartCoroutine(differs[differIndex].LerpBar(info.name, info.currentValue, info.currentValue + largestDifference, info.maxValue, 0.75F, false));
                        }
                        else if (GlobalControl.CURRENTGAMEMODE != GameMode.Upgrades)
                        {
                            // When no difference remains outside Upgrades mode, only the first
                            // slot with description text says "No statistical difference.", after
                            // a 0.05 second pause. Later slots are shown without text.
                            if (differs[differIndex].decscriptionText && !showText && shownCount == 0)
                            {
                                yield return new UnityEngine.WaitForSeconds(0.05F);
                                differs[differIndex].Show(false, "No statistical difference.");
                            }
                            else
                            {
                                differs[differIndex].Show(false);
                            }
                        }
                    }
                    // In text mode only the first slot, and only if it has description text, shows
                    // descriptorText. The other slots with description text are shown empty.
                    if (differs[differIndex].decscriptionText && showText)
                        if (shownCount == 0)
                            differs[differIndex].Show(false, descriptorText);
                        else
                            differs[differIndex].Show(false);
                    // Resets the search state so the next slot scans all differences again,
                    // skipping only the indices in usedIndices.
                    largestDifference = 0;
                    largestIndex = 0;
                    statIndex = 0;
                    shownCount++;
                }
            }
        }
    }
    
    [System.Serializable]
    internal sealed class PushMessageDisplay : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal CustomPushData pushData;
        
        internal GlobalControl owner;
        
        public PushMessageDisplay(CustomPushData pushData, GlobalControl self_) : base()
        {
            this.pushData = pushData;
            this.owner = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new PushMessageDisplayEnumerator(pushData, owner);
        }
        
        [System.Serializable]
        internal sealed class PushMessageDisplayEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal CustomPushData pushData;
            
            internal GlobalControl owner;
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> steps;
            
            public PushMessageDisplayEnumerator(CustomPushData pushData, GlobalControl self_) : base()
            {
                this.pushData = pushData;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                if (steps == null)
                    steps = Run();
                if (steps.MoveNext())
                    return Yield(2, steps.Current);
                YieldDefault(1);
                return false;
            }
            
            private System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> Run()
            {
                // The message is read before the wait, so it is the text held in the push data
                // when the routine starts.
                string message = pushData.message;
                // Waits in 2.5 second steps until the game is in Menu mode, no popup is active and
                // login initialisation has finished. All three must hold at the same check. There
                // is no time limit.
                while (!(GlobalControl.CURRENTGAMEMODE == GameMode.Menu && !GlobalControl.popUpActive && !GlobalControl.loginInitialisation))
                    yield return new UnityEngine.WaitForSeconds(2.5F);
                // A further 0.25 second pause comes before the dialogue opens, so the dialogue
                // always appears at least a quarter second after the conditions are first met.
                yield return new UnityEngine.WaitForSeconds(0.25F);
                // The only filled button is "OKAY". The three empty strings leave the other button
                // and text slots blank, and "shopgirl" is passed as the final argument.
                owner.menuInterface.ShowDialoguePopup(GlobalControl.SHOPGIRLNAME, message, "SPECIAL OFFER", "Press Okay to Exit", false, "OKAY", string.Empty, string.Empty, string.Empty, "shopgirl");
            }
        }
    }
}
