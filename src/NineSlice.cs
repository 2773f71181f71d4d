/*
 * Lays out nine child sprites as a stretchable frame. Start sorts the children into corner, edge
 * and centre slots by name suffix and records their sprite sizes. AppllySize then places the
 * pieces from the top-left at the origin, going right and down, and stretches the edge and centre
 * pieces to fill width and height. Update reapplies the public fields every frame, so editing them
 * resizes the frame.
 */
using UnityEngine;

public class NineSlice : MonoBehaviour 
{
	public float width;
	public float height;
	private float wTile;
	private float hTile;
	
	private float tlw;
	private float tlh;
	private float tw;
	private float lh;
	private float brw;
	private float brh;

	private SpriteRenderer tl;
	private SpriteRenderer tc;
	private SpriteRenderer tr;
	private SpriteRenderer cl;
	private SpriteRenderer cc;
	private SpriteRenderer cr;
	private SpriteRenderer bl;
	private SpriteRenderer bc;
	private SpriteRenderer br;

	void Start () 
	{
		SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in srs)
		{	
			// Suffixes _0 to _8 fill the slots row by row from the top-left. Other suffixes are
			// ignored, and a repeated suffix keeps the last child found.
			string order = sr.name.Substring(sr.name.Length - 2,2);
			
			if(order.Equals("_0"))
			{
				tl = sr;
			}
			else if(order.Equals("_1"))
			{
				tc = sr;
			}
			else if(order.Equals("_2"))
			{
				tr = sr;
			}
			else if(order.Equals("_3"))
			{
				cl = sr;
			}
			else if(order.Equals("_4"))
			{
				cc = sr;
			}
			else if(order.Equals("_5"))
			{
				cr = sr;
			}
			else if(order.Equals("_6"))
			{
				bl = sr;
			}
			else if(order.Equals("_7"))
			{
				bc = sr;
			}
			else if(order.Equals("_8"))
			{
				br = sr;
			}
		}
	
		
		// Every slot read here must have been filled above.
		tlw = tl.sprite.rect.width;
		tlh = tl.sprite.rect.height;
		tw = tc.sprite.rect.width;
		lh = cl.sprite.rect.height;
		brw = br.sprite.rect.width;
		brh = br.sprite.rect.height;

		AppllySize();

	}
	
	// Update is called once per frame
	void Update () 
	{
		AppllySize();
	}
	private void AppllySize()
	{

		AppllySize( width , height);
	}
	public void AppllySize(float w , float h)
	{
		width = w;
		height = h;
		// Width is in units and sprite rects are in pixels, at 100 per unit. For example, width 3
		// with 32 px corners and a 16 px top edge gives (300 - 64) / 16 = 14.75.
		wTile = (width * 100 - (tlw + brw)) / tw;
		hTile = (height * 100 - (tlh + brh)) / lh;
		
		// Rows stack downward, so y offsets are negative.
		tl.transform.localPosition = Vector3.zero;
		tc.transform.localPosition = new Vector3(tlw,0,0) / 100;
		tc.transform.localScale = new Vector3(wTile,1,1);
		tr.transform.localPosition = new Vector3(tlw + tw * wTile,0,0) / 100;
		
		cl.transform.localPosition = new Vector3(0,-tlh,0) / 100; 
		cl.transform.localScale = new Vector3(1,hTile,1);
		
		cc.transform.localPosition = new Vector3(tlw,-tlh,0) / 100;
		cc.transform.localScale = new Vector3(wTile,hTile,1);
		cr.transform.localPosition = new Vector3(tlw + tw * wTile,-tlh,0) / 100;
		cr.transform.localScale = new Vector3(1,hTile,1);
		
		bl.transform.localPosition = new Vector3(0,-tlh - lh * hTile,0) / 100; 
		
		bc.transform.localPosition = new Vector3(tlw,-tlh - lh * hTile,0) / 100;
		bc.transform.localScale = new Vector3(wTile,1,1);
		br.transform.localPosition = new Vector3(tlw + tw * wTile,-tlh - lh * hTile,0) / 100;
		
	}
	
}
