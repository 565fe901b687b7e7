/*
 * Three coroutine entry points on GlobalControl. Each turns a Weapon into the enumerator of a
 * loader built from that weapon and this GlobalControl. For store bundles the loader is the nested
 * bu, whose GetEnumerator passes both references to a fresh bv, so every call starts its own
 * enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GlobalControl : MonoBehaviour
{
    internal sealed partial class bu
    {
        internal Weapon ahz;
        
        internal GlobalControl aia;
        
        public bu(Weapon weapon, GlobalControl self_) : base()
        {
            this.ahz = weapon;
            this.aia = self_;
        }
        
        public override IEnumerator<Coroutine> GetEnumerator()
        {
            return new bv(ahz, aia);
        }
        
        internal sealed partial class bv
        {
            internal Weapon ahz;
            
            internal GlobalControl aia;
            
            public bv(Weapon weapon, GlobalControl self_) : base()
            {
                this.ahz = weapon;
                this.aia = self_;
            }
        }
    }
    
    public virtual IEnumerator LoadStoreWeaponBundle(Weapon weapon)
    {
        // Nothing runs until the caller steps the returned enumerator.
        return new bu(weapon, this).GetEnumerator();
    }
    
    public virtual IEnumerator LoadCaseWeaponBundle(Weapon weapon)
    {
        return new CaseBundleLoader(weapon, this).GetEnumerator();
    }
    
    public virtual IEnumerator LoadTextureBundle(Weapon weapon)
    {
        return new TextureBundleLoader(weapon, this).GetEnumerator();
    }
}
