/*
 * Drives a vertical scrollbar handle for a GridLayoutGroup list in both directions. Init sizes the
 * handle and sets its travel limits from the item count. Dragging the handle moves Grid_rect.
 * OnInfinityGridMove moves the handle to match a grid position. When ShowOnlyOnMove is set, the
 * handle hides itself again after movement stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfinityScrollbar : MonoBehaviour
{
	private float handle_width;                        //把手的宽度
	private float handle_height;                       //把手的高度
	private float handle_Pos_y;                        //把手的y坐标

	private float cha = 0;                           //鼠标指针到把手中心的Y轴坐标的距离
	private float mouse_y;                             //鼠标当前Y轴坐标
	private float myHeght;                             //自身的矩形高度

	private float y_max;                               //把手的最大y坐标
	private float y_min;                               //把手的最小y坐标
	private float posY_max;                             //传入无限列表的y坐标最大值
	private float posY_min;                             //传入无限列表的y坐标最小值

	private RectTransform myHandle_rect;

	[HideInInspector]
	public bool isDown = false;                    //标记鼠标是否按下
	public bool ShowOnlyOnMove = false;            //标记滚动条展示与否
	public bool cantDrag = false;                  //标记是否才可以滚动

	public RectTransform Grid_rect;                   //需要修改的UI GridLayoutGroup的RectTransform组件


	private GridLayoutGroup curGrid;               //需要修改的UI 
	private float grid_maxHight;                      //GridLayoutGroup的最大滑动距离
	private float grid_y;                             //GridLayoutGroup的铺满布局的高度

	private bool tooShort = false;                  //标记是否达到最小尺寸，防止在初始化对象池的时候进行知悉的显示和修改

	/// <summary>
	/// Needs a child named Handle and an assigned Grid_rect, and the scrollbar height is read only
	/// once here.
	/// </summary>
	void Awake()
	{
		myHandle_rect = transform.Find("Handle").GetComponent<RectTransform>();
		myHeght = GetComponent<RectTransform>().rect.height;

		curGrid = Grid_rect.GetComponent<GridLayoutGroup>();
		if (ShowOnlyOnMove)
		{
			myHandle_rect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Example: cell 100, spacing 10, no padding, Num 10 and height 200 give grid_maxHight -1090
	/// and ratio 5.45. That makes the handle about 36.7 tall, with y_max -18.35 and y_min -181.65,
	/// so the handle starts at the top.
	/// </summary>
	public void Init(int Num)
	{
		//初始化最大滚动距离、把手高度、把手的Y轴坐标、把手可移动最大Y轴坐标、把手可移动最小Y轴坐标
		grid_maxHight = (curGrid.cellSize.y * Num + curGrid.spacing.y * (Num - 1) + curGrid.padding.top + curGrid.padding.bottom) * -1;
		float ratio = grid_maxHight * -1 / myHeght;
		handle_height = myHeght / ratio;
		float wid = myHandle_rect.rect.width;

		//修改UI的高度
		myHandle_rect.sizeDelta = new Vector2(wid, Mathf.Abs(handle_height));

		//确定把手的y轴坐标已经坐标范围和实际位置
		handle_Pos_y = -1 * handle_height * 0.5f;
		y_max = handle_height * -0.5f;
		y_min = handle_height * 0.5f - myHeght;
		// These are the same limits expressed around the scrollbar's world y position, and OnDrag
		// uses them to clamp the pointer y.
		posY_max = handle_height * -0.5f + myHeght * 0.5f + transform.position.y;
		posY_min = handle_height * 0.5f - myHeght * 0.5f + transform.position.y;
		myHandle_rect.anchoredPosition = new Vector2(0, handle_Pos_y);

		//判断是否需要滚动条，如果负的最大移动距离长度没有自身的高度长，就取消显示
		tooShort = Mathf.Abs(grid_maxHight) <= myHeght;
		myHandle_rect.gameObject.SetActive(!tooShort);
	}

	public void OnPointDown()
	{
		if (cantDrag)
			return;
		mouse_y = Input.mousePosition.y;
		// Stores the pointer-to-handle offset for the drag.
		cha = mouse_y - handle_Pos_y;
		isDown = true;

	}

	public void OnPointUp()
	{
		if (cantDrag)
			return;
		isDown = false;


	}

	public void OnDrag()
	{
		if (cantDrag)
			return;
		CancelInvoke("HideMyHandle");
		mouse_y = Input.mousePosition.y;

		handle_Pos_y = mouse_y - cha;
		if (handle_Pos_y > y_max)
		{
			handle_Pos_y = y_max;
		}

		if (handle_Pos_y < y_min)
		{
			handle_Pos_y = y_min;
		}

		float tempX = myHandle_rect.position.x;
		// Clamps the pointer to the world limits and centres the handle there, then reads the
		// anchored y back so the ratio below uses local coordinates.
		if (mouse_y > posY_max)
		{
			mouse_y = posY_max;
		}

		if (mouse_y < posY_min)
		{
			mouse_y = posY_min;
		}
		myHandle_rect.position = new Vector3(tempX, mouse_y, 0);
		handle_Pos_y = myHandle_rect.anchoredPosition.y;
		//① 根据把手Y轴坐标计算可移动比例（不同的把手高度最高和最低的差值会变化，因为大小会变化）
		//② 最大滑动距离乘以该比例得到GridLayoutGroup的移动距离
		//③ GridLayoutGroup则从0开始移动计算出来的距离
		float ratioY = (handle_Pos_y - y_max) / (y_min - y_max);
		grid_y = (grid_maxHight + myHeght) * ratioY * -1;
		Grid_rect.anchoredPosition = new Vector2(0, grid_y);
	}

	public void EndDrag()
	{
		if (cantDrag)
			return;
		isDown = false;
		//将矩形UI移动一下，让上边界和下边界的滚动事件可以再激发一次
		Grid_rect.anchoredPosition = new Vector2(0, grid_y + 1);
		// The second assignment wins, so the grid is left one unit below grid_y.
		Grid_rect.anchoredPosition = new Vector2(0, grid_y - 1);
	}


	//以下为公开的滚动条事件
	public void OnInfinityGridMove(float _grid_y)
	{
		// Cancels any pending hide first, even when the list is too short to show a handle.
		CancelInvoke("HideMyHandle");
		//如果已经太短的话，就不再显示
		if (tooShort)
		{
			return;
		}
		//如果一开始的滚动条是隐藏状态的话，就把他设置为显示状态
		if (!myHandle_rect.gameObject.activeSelf)
		{
			myHandle_rect.gameObject.SetActive(true);
		}
		// This inverts the OnDrag mapping. In the example, 0 maps to y_max and 890 gives a ratio
		// of -1, which maps to y_min. Out-of-range values are clamped.
		float ratioY = _grid_y / (grid_maxHight + myHeght);
		float tempy = -1 * ratioY * (y_min - y_max) + y_max;
		if (tempy > y_max)
		{
			tempy = y_max;
		}

		if (tempy < y_min)
		{
			tempy = y_min;
		}
		myHandle_rect.anchoredPosition = new Vector2(0, tempy);
	}

	/// <summary>
	/// Delay used by SetMyHandle before hiding the handle near either end of the list.
	/// </summary>
	private float hideBarTime = 0.8f;            //滚动条显示到隐藏的时间间隔。单位：秒

	public void SetMyHandle(float _curGridPos_y)
	{
		// Within 0.3 of position 0 or of |grid_maxHight|, the hide is delayed by hideBarTime.
		// Anywhere else the hide runs at once. OnDrag and OnInfinityGridMove cancel a pending
		// delayed hide.
		if (Mathf.Abs(_curGridPos_y) < 0.3f || Mathf.Abs(Mathf.Abs(_curGridPos_y) - Mathf.Abs(grid_maxHight)) < 0.3f)
		{
			Invoke("HideMyHandle", hideBarTime);
		}
		else
		{
			HideMyHandle();
		}
	}

	/// <summary>
	/// Does nothing unless ShowOnlyOnMove is set, and it also clears isDown.
	/// </summary>
	private void HideMyHandle()
	{
		//检测是否需要隐藏
		if (ShowOnlyOnMove && myHandle_rect.gameObject.activeSelf)
		{
			myHandle_rect.gameObject.SetActive(false);
			isDown = false;
		}
	}
}
