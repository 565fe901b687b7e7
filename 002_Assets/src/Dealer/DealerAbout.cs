/*
 * Maps a weapon or weapon-pack identifier to the descriptive text shown for it, through one
 * virtual lookup method built as a chain of exact string comparisons with a generic fallback. The
 * component keeps no state, so callers can ask for any identifier, in any order and as often as
 * they like, and display whatever string comes back. Identifiers cover single weapons and four
 * pack identifiers ending in "Collection1", and the same method answers both kinds.
 */
using System;
using UnityEngine;

#pragma warning disable 219

[Serializable]
public class DealerAbout : MonoBehaviour
{
	/// <summary>
	/// Finds the description by testing weaponName against each known key from top to bottom and
	/// keeping the text of the first branch that matches. An unmatched name gets a placeholder.
	/// Every branch, including the final else, assigns a string literal, so the result is never
	/// null and never left empty. Because the method is virtual, a subclass can override it to
	/// supply other texts or keys.
	/// </summary>
	public virtual string GetWeaponDesc( string weaponName )
	{	
		// Starts empty, but every branch below overwrites it, so this initial value never reaches
		// the caller.
		string str = string.Empty;
		string key;
		
		// All comparisons use this copy of the parameter; making the copy does not change the
		// result.
		key = weaponName;
		
		if ( key == "SCARH" ) 
		{
			// String == in C# compares ordinally and is case-sensitive, so "scarh", or "SCARH"
			// with a trailing space, fails here and at every later test and ends at the
			// placeholder. A null weaponName also fails every comparison without throwing, so null
			// returns the placeholder too.
			str = "The Special Operations Forces Combat Assault Rifle (SCAR) is a modular rifle designed in Belgium and manufactured in the US. The SCAR-H is chambered for the 7.62x51mm NATO catridge";
		}
		else if ( key == "PP2000" ) 
		{
			str = "The PP-2000 is a Russian-designed and manufactured submachine gun intended for riot police and special operations forces. The PP-2000 is chambered in the 9x19mm catridges and is a compact weapon with minimal parts for enhanced reliability, simplified maintenance and cost.";
		}
		else if ( key == "Vector" ) 
		{
			// Keys do not all use upper case. This one is "Vector", and later keys such as
			// "Vintorez", "Striker", "Saiga12", "Luger", "GalilAce", "CZSkorpion" and "FiveSeveN"
			// are mixed case. A caller must pass exactly this spelling to reach the text.
			str = "The Vector SMG is a US-design and devloped sub machine gun chambered for the .45 ACP round. The Vector reduces recoil and muzzle climb by utilising an articulated mechanism that allows the block and bolt to recoil off-axis into a recess behind the magazine well";
		}
		else if ( key == "AWSM" ) 
		{
			str = "The Arctic Warfare Super Magnum is a multi-purpose long range bolt-action sniper rifle chambered in .388 Lapua Magnum. The AWSM receiver is constructed from bomb-proof material and features easily interchangeable barrels. This model includes a top-mounted picatinny rail and folding stock.";
		}
		else if ( key == "MP5A3" ) 
		{
			// Keys drop the hyphens and spaces that appear in the display text: "MP5A3" here, and
			// later "PPSH41" for the name written "PPSh-41" and "M1928A1" for "M1928-A1". An
			// identifier built from the shown display name would not match.
			str = "The MP5 is one of the most widely used select fire submachine guns in the world. The A3 variant is chambered in 9x19mm NATO rounds and is fitted with a retractable stock.";
		}
		else if ( key == "DESERTEAGLE" ) 
		{
			str = "The iconic Eagle AE is a US-designed, Israeli manufactured high-power handgun. This variant is chambered for the .50AE and can be further upgraded by fitting a picatinny rail to the top of the barrel housing.";
		}
		else if ( key == "G36K" ) 
		{
			str = "Carbine version of the G36, featuring an underbarrel picatinny rail for attaching accessories. The G36 is gas operated and has a standard magazine holding 30 5.56mm NATO rounds. It is the main weapon of many special units and the army of Portugal, Spain and Germany. The prototype was named the 'HK50'.";
		}
		else if ( key == "TMP" ) 
		{
			str = "The Taktische Maschinenpistole (Tactical Machine Pistol) is a compact machine pistol chambered for the 9x19mm Parabellum. The TMP is capable of firing 800-900 rounds per minute and is very easy to control due to the light-weight polymer design.";
		}
		else if ( key == "P90" ) 
		{
			str = "Taking its name from the year it was introducted, the P90 is a select-fire personal defense weapon utilizing unique 50-round magazines chambered for the 5.7x288 round. A semi-automatic civilian variant known as the PS90 is also available and can be distinguished by its extended barrel.";
		}
		else if ( key == "M870" ) 
		{
			str = "The M870 pump-action shotgun is widely used by the public for sport shooting, hunting, and self-defense and has been adopted for use by law enforcement and military organizations worldwide. The tactical express variant is fitted with a picatinny rail and muzzle-break to reduce recoil.";
		}
		else if ( key == "M9" ) 
		{
			str = "Widely adopted as the standard issue sidearm of the US Military, the M9 is a semi-automatic, double action 9x19mm Parabellum pistol. The M9 entered service in 1990, after being selected as a replacement for the then standard M1911 in an effort to synchronise the weaponry of the US military forces.";
		}
		else if ( key == "G17" ) 
		{
			str = "The G17 is an Austrian semi-automatic pistol. The G17 uses a polymer frame and precision moulding process to increase rust and wear resistance. This model is chambered for the 9x19mm NATO round and can be further customized through a light-weight stock and picatinny rail upgrade";
		}
		else if ( key == "G18" ) 
		{
			str = "The G18 is an Austrian fully-automatic pistol. The G18 uses a polymer frame and precision moulding process to increase rust and wear resistance. This model is chambered for the 9x19mm NATO round and can be further customized through a light-weight stock and picatinny rail upgrade";
		}
		else if ( key == "Vintorez" ) 
		{
			str = "The Vintorez is a suppressed sniper rifle developed by the Soviet Union in the late 1980s. The Vintorez is intended for undercover or clandestine operations, a role made evident by its ability to be stripped down for transport in a specially fitted briefcase.";
		}
		else if ( key == "Striker" ) 
		{
			str = "Designed in 1983, the Striker is a semi-automatic shotgun. The Striker is used around the world in combat and riot control situations due to its high capacity magazine and rapid-fire capability.";
		}
		else if ( key == "AK47" ) 
		{
			str = "One of the first assault rifles to be developed and adopted into service by the Soviet Union in 1949. The AK-47 and variants remain the most widely used and popular assault rifles worldwide owing to their durability, low production cost, availability, and ease of use. More AK-type rifles have been produced than all other assault rifles combined.";
		}
		else if ( key == "PP19" ) 
		{
			str = "Developed after the fall of the Soviet Union, the PP-19 was designed in order to provide fast and accurate close-range fire for counter-terrorist and law enforcement units. The PP-19 utilizes a folding skeleton stock, 53-round 9x19mm helical magazine and features an integrated side rail for attaching scopes";
		}
		else if ( key == "FAMASG2" ) 
		{
			str = "The FAMAS is a French designed and manufactured bullpup style assault rifle. Initial development of the weapon began in 1967 with the first prototype being completed in 1971 and became adopted as the service rifle of the French military in 1978. The G2 variant improves on the original design and was introduced in 1994.";
		}
		else if ( key == "MP7A1" ) 
		{
			str = "First entering production in 2001, the MP7 was designed to meet NATO requirements for a PDW class firearm with a greater ability to defeat body armor than current weapons limited to conventional pistol cartridges. The MP7A1 variant features a redesigned pistol grip, a smaller stock with a straight buttpad, side mounted picatinny rails and compact iron sights.";
		}
		else if ( key == "M1GARAND" ) 
		{
			str = "Officially designated 'United States Rifle, Caliber .30, M1', The M1 Garand was the standard issue service rifle of the U.S. forces in World War II, the Korean war and to a limited extent in the Vietnam War. The M1 utilizes an 8-round en bloc clip which is automatically ejected on the last shot, producing the iconic 'ping' sound.";
		}
		else if ( key == "M1928A1" ) 
		{
			str = "The M1928A1 variant of the Thompson Submachine Gun entered production after the original stocks of M1928 ran-out. The M1928A1 swapped the vertical pistol foregrip for a horizontal forend, revised stock, modified sights and provision for a military sling. The M1928A1 could be fed from 20 and 30 round box magazines and a 50 round drum magazine, due to operational issues only 562,511 drum magazines were manufactured.";
		}
		else if ( key == "M1911" ) 
		{
			str = "The design of the M1911 originated in the 1890s as the result of a search for a suitable self-loading replacement for the variety of revolvers in service. Following extensive trials, the M1911 was formally adopted by the U.S. Army on March 29th, 1911. The M1911 is also popular among the general public, owing to its reliability and simplicity.";
		}
		else if ( key == "M3" ) 
		{
			str = "The M3 was an American .45 caliber submachine gun developed by the U.S. Army in order to replace the Thompson Submachine Gun and compete with the German MP-40 and British STEN. The M3 was originally intended to be discarded once it became inoperational and replacement parts or tools were not made available until U.S. Army production changes resulted in a shortage of M3 submachine guns";
		}
		else if ( key == "STENMKIIS" ) 
		{
			str = "The STEN was a family of 9mm submachine guns used extensively by British and Commonwealth forces throughout World War II, the STEN was notable for its simple design and low production costs, with over 4 million produced during the 1940s. The Mk IIS variant features an integrated suppressor and canvas cover to protect the user's hand during operation.";
		}
		else if ( key == "PPSH41" ) 
		{
			str = "The PPSh-41 is a Soviet submachine gun first manufactured during World War II as an alternative to the expensive PPD-40. The PPSh-41 entered heavy production after adoption, with over 6 million produced by the end of the war. The PPSh-41 can be fed from a 35-round box magazine or 71-round drum magazine and is capable of firing 1,000 rounds per minute. ";
		}
		else if ( key == "M1891" ) 
		{
			str = "The Mosin-Nagant bolt-action rifle was originally introduced in 1891 as part of an effort to modernize the Russian Imperial Army. In 1930, the rifle was modernized as the M1891/30 and produced as standard issue to all Soviet infantry.";
		}
		else if ( key == "M1897" ) 
		{
			str = "The M1897 12-Gauge shotgun has stood the test of time, It's original design is over 110 years old and is still in regular use today. The M1897 Trench Grade Shotgun modified the original design by adding a heat shield for user protection and also a bayonet to better it's capacity for trench warfare. The M1897 was also used as grenade protection, skilled soldiers would fire the shotgun at incoming grenades in the air before they could land in the trenches.";
		}
		else if ( key == "M1918A2" ) 
		{
			str = "The Browning Automatic Rifle M1918A2 is chambered for the 30-06 Springfield Round. The M1918A2 Variation was introduced into the U.S. Army in 1940. The A2 variation differed from it's predecessors most notably by the removal of the Semi-Automatic fire setting in favour of both slow and fast rates of automatic fire. The Bipod Spikes were replaced by Skid-footed variation. A heat shield and monopod were also added.";
		}
		else if ( key == "AlliedCollection1" ) 
		{
			// "AlliedCollection1" names a pack rather than a single weapon, and its text
			// summarises the pack's contents. A pack screen can therefore get its description
			// through the same call used for single weapons. The weapons it lists each have their
			// own keys above (M1GARAND, M1911, STENMKIIS, PPSH41, M1928A1, M1897, M1918A2), so
			// looking up a pack does not return its members' texts.
			str = "This pack contains some of the finest WWII Allied Weapons utlilized. The standard U.S. Service M1 Garand Rifle and M1911 .45 Caliber Pistol. SMG's are well represented with the British STEN MKIIs, the soviet PPSH-41, the U.S. M1928-A1. The heaviest hitters of the Collection are the M1897 Trench Gun and the ever-popular B.A.R M1918-A2 ";
		}
		else if ( key == "Saiga12" ) 
		{
			str = "The Saiga-12 is a fully-automatic 12-Gauge shotgun capable of firing 600 rounds per minute. The Saiga-12 is quickly reloadable by box magazine which makes this shotgun a highly effective weapon.";
		}
		else if ( key == "SR2M" ) 
		{
			str = "The SR2M Veresk is a unique SMG chambered for the 9x21mm Gyurza round which is highly effective against targets with and without body armor due to it's hardened core design. The SR2M features an integrated folding stock and foregrip as standard.";
		}
		else if ( key == "MP445" ) 
		{
			str = "The MP445 is a Russian 9x19 handgun, It features adjustable sights for both elevation and windage and holds 15 rounds making it a very versatile pistol.";
		}
		else if ( key == "AN94" ) 
		{
			str = "The AN94 is a Russian assault rifle with a unique burst operation. The barrel of the AN94 is able to shift the effect of the recoil of the first shot by recoiling into the receiver. Due to this the weapon is able to chamber and fire another round before the user feels the recoil of the first shot. This results in 2 rounds fired at a rate of 1800 rpm and both shots will hit close together on target. The burst and fully-automatic fire modes both support this feature although after the first two shots when automatic the rest of the rounds are fired at a rate of 600 rounds per minute.";
		}
		else if ( key == "SVUAS" ) 
		{
			str = "The SVU-AS is a bullpup sniper rifle derived from the SVD design. It features many design differences from the SVD in size due to the shorter barrel and bullpup configuration. The weapon also features greater recoil reduction by way of a large muzzle break and also an elastic stock to absorb recoil evergy. The SVU-AS is select fire weapon capable of 650 rounds per minute.";
		}
		else if ( key == "SpetsnazCollection1" ) 
		{
			// The seven weapons in this pack text each have separate keys above: MP445, PP2000,
			// PP19, SR2M, Saiga12, AN94 and SVUAS. Looking up the pack returns only this summary.
			str = "This pack contains 7 high powered Russian weapons. It features the MP445 Pistol, 3 Very different SMG's PP2000, PP19 Bizon and the SR2M-Veresk, a fully-automatic Saiga-12 shotgun, the AN94 assault rifle and a fully-automatic SVU-AS sniper rifle ";
		}
		else if ( key == "MP40" ) 
		{
			str = "The MP40 is an open bolt SMG chambered for the 9x19mm round. It saw extensive use in WW2 and was mainly used by paratroopers and platoon and squad leaders. It had a manageable 500 rounds per minute rate of fire and featured a 32 rounds box magazine and an underfolding stock.";
		}
		else if ( key == "FG42" ) 
		{
			str = "The FG-42 is a  is a selective fire battle rifle and was developed specifically for the use of the airborne infantry. The FG42 would fire from a closed bolt for semi-automatic operation and would fire from an open bolt when using fully-automatic operation to avoid overheating";
		}
		else if ( key == "MG42" ) 
		{
			str = "The MG42 (Maschinengewehr 42), is a 7.92×57mm Mauser general purpose machine gun. Capable of an extremely high rate of fire (1200-1500 rounds per minute) it proved itself to be an effective force on the battlefield. Due to the high cyclic rate and large calibre rounds the barrel would need to be changed for continued suppressive fire.";
		}
		else if ( key == "Luger" ) 
		{
			str = "The luger 9mm is one of the most iconic German weapons, easily recognisable and features a unique jointed arm loading mechanism. It is notable for being the pistol for which the 9x19mm Parabellum (also known as the 9 mm Luger) cartridge was developed";
		}
		else if ( key == "P38" ) 
		{
			str = "The Walther P38 is a 9 mm semi-automatic pistol that was developed by Walther arms shortly before World War II. The P38 was the first locked-breech pistol to use a double-action/single-action trigger and also featured a decocking lever to safely lower the hammer.";
		}
		else if ( key == "STG44" ) 
		{
			str = "The STG44 is a German assault rifle developed during World War II that was the first of its kind to see major deployment and is considered by many historians to be the first modern assault rifle. The rifle was chambered for the 7.92x33mm Kurz cartridge. This shorter version of the German standard (7.92x57mm) rifle round, in combination with the weapon's selective-fire design, provided a compromise between the controllable firepower of a submachine gun at close quarters with the accuracy and power of a Karabiner 98k bolt action rifle at intermediate ranges.";
		}
		else if ( key == "KAR98K" ) 
		{
			// The key is all upper case, "KAR98K", while the text writes "Kar98k". A lookup must
			// use the key form.
			str = "The Kar98k is a bolt action rifle chambered for the 7.92×57mm Mauser cartridge. The rifle was noted for its reliability, great accuracy and an effective range of up to 500 metres and could also be fitted to fire rifle grenades.";
		}
		else if ( key == "AxisCollection1" ) 
		{
			// The members of this pack each have their own keys above: P38, Luger, MP40, STG44,
			// FG42, KAR98K and MG42. This text is the only one returned for the pack identifier.
			str = "This pack contains 7 iconic German WWII weapons. It includes the P38 and the Luger 9mm Pistols, the MP40 SMG, the STG44 Assualt Rifle and a the FG42 Battle Rifle. It also features the Kar98k Carbine Rifle and the MG42 Machine Gun.";
		}
		else if ( key == "KSG" ) 
		{
			str = "The KSG is a bullpup 12-gauge pump action shotgun. Made from hardened steel, it features two independent magazine tubes, allowing for a high round capacity while retaining a compact size. It also comes standard with over and under picatinny rails, for mounting various accessories.";
		}
		else if ( key == "GalilAce" ) 
		{
			str = "The Galil ACE is an Israeli assault rifle based on the classic IMI Galil mechanism, but using modern design and materials to increase its accuracy and lower its weight, while maintaining the Galil's ergonomics, ease of maintenance and reliability under battle conditions. Special emphasis was placed in particular in increasing its reliability under adverse and extreme conditions.";
		}
		else if ( key == "FRF2" ) 
		{
			str = "The FRF2 is the standard sniper rifle of the French military. Designed for targets at distances up to 800 meters, the FR-F2 features a polymer shroud covering a considerable part of the barrel, for thermal shielding.";
		}
		else if ( key == "M249" ) 
		{
			str = "The M249 light machine gun (LMG) was introduced to the US Armed Forces in 1984 to address the lack of automatic firepower in small units. The M249 provides infantry squads with the heavy volume of fire of a machine gun combined with accuracy and portability approaching that of a rifle. The M249 is gas operated and air-cooled. It has a quick-change barrel, allowing the gunner to rapidly replace an overheated or jammed barrel.";
		}
		else if ( key == "P556" ) 
		{
			str = "P556 Pistol features a 10” button rifled barrel, chambered for 5.56mm NATO rounds. The trigger housing is machined from an aircraft grade aluminum alloy forging with a hard-coat anodized finish designed to survive extreme conditions. The pistol also features an ambidextrous safety and is designed to accept standard AR magazines.";
		}
		else if ( key == "M4A1" ) 
		{
			str = "The M4A1 carbine is a fully automatic variant of the basic M4 carbine intended for special operations use. The fully automatic trigger gives a more consistent trigger pull, which leads to better accuracy.";
		}
		else if ( key == "CZSkorpion" ) 
		{
			str = "The Skorpion vz. 61 is a Czechoslovak 7.65 mm machine pistol developed in 1959. Although it was developed for use with security forces and special forces, the weapon was also accepted into service with the Czechoslovak Army, as a personal sidearm for lower-ranking army staff, vehicle drivers, armoured vehicle personnel and special forces.";
		}
		else if ( key == "SCARH" ) 
		{
			str = "The SCAR (Special Operations Forces Combat Assault Rifle) is a gas-operated (short-stroke gas piston) self-loading rifle with a rotating bolt. It is constructed to be extremely modular, including barrel change to switch between calibers. This family of rifles consist of two main types. The SCAR-L, for light, is chambered in 5.56×45mm NATO cartridge and the SCAR-H, for heavy, is chambered in 7.62×51mm NATO.";
		}
		else if ( key == "USP45" ) 
		{
			str = "The USP (Universelle Selbstladepistole or Universal Self-loading Pistol) is a semi-automatic pistol developed in Germany with a mechanically locked breech using the short recoil method of operation. The USP45 (caliber .45 ACP) variant was introduced in May 1995.";
		}
		else if ( key == "UMP45" ) 
		{
			str = "The UMP (Universale Maschinenpistole, German for Universal Submachine Gun) was developed as a lighter and cheaper successor to the MP5, though both remain in production. The UMP is a blowback operated, magazine-fed submachine gun firing from a closed bolt. It has been adopted by various agencies such as the U.S. Customs and Border Protection.";
		}
		else if ( key == "FiveSeveN" ) 
		{
			str = "The FN Five-seven, trademarked as the Five-seveN, is a semi-automatic pistol named for its 5.7-mm (.224 in) bullet diameter. It is a semi-automatic delayed blowback pistol chambered for FN's 5.7×28mm ammunition, featuring a concealed hammer and extensive use of polymer materials. In addition to providing reduced weight and greater resistance to corrosion, this also prevents unwanted light reflection.";
		}
		else if ( key == "SwatCollection1" ) 
		{
			// Members of this pack are looked up individually under M4A1, CZSkorpion, SCARH,
			// USP45, UMP45 and FiveSeveN. This branch is reached only for the exact pack
			// identifier.
			str = "This pack contains 6 SWAT weapons. It includes the FN Five-seven, the CZ Skorpion, and the USP45 Pistols, the UMP45 SMG, and the M4A1 and SCARH Assualt Rifles.";
		}
		else
		{
			// This is the fallback for every identifier not matched above, including null, the
			// empty string and differently cased names. An unlisted weapon therefore still shows
			// text instead of an empty description.
			str = "Weapon info coming soon!";
		}
		// This is the method's single return point; whichever branch ran last has left its literal
		// in str.
		return str;
	}
	
	public virtual void  Main (){}
}
