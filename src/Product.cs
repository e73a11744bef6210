public class Product
{
	public YakSkinItemClass itemClass;
	public YakSkinItem item;
	public string label;
	public int price;

	public Product(YakSkinItemClass itemClass, YakSkinItem item, string label, int price)
	{
		this.itemClass = itemClass;
		this.item = item;
		this.label = label;
		this.price = price;
	}
}
