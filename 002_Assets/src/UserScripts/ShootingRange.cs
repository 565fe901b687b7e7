/// <summary>
/// A serializable record for one purchasable shooting range: display names, the game mode it
/// serves, price, purchase state, description, pack id and path, range id and list index. The
/// constructor only copies each argument into the matching field, with no checks.
/// </summary>
[System.Serializable]
public class ShootingRange{

    public string nameOfItem;
    public string shortNameOfItem;
    public GameMode rangeType;
    public int priceOfItem;
    public bool itemPurchased;
    public string descriptionOfItem;
    public int packID;
    public string packPath;
    public int rangeID;
    public int listIndex;

    public ShootingRange (string nameOfItem, string shortNameOfItem, GameMode rangeType, int priceOfItem, bool itemPurchased, string descriptionOfItem, int packID, string packPath, int rangeID, int listIndex) {
        this.nameOfItem = nameOfItem;
        this.shortNameOfItem = shortNameOfItem;
        this.rangeType = rangeType;
        this.priceOfItem = priceOfItem;
        this.itemPurchased = itemPurchased;
        this.descriptionOfItem = descriptionOfItem;
        this.packID = packID;
        this.packPath = packPath;
        this.rangeID = rangeID;
        this.listIndex = listIndex;
    }//end ShootingRange


}//end ShootingRange
