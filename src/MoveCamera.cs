/*
 * Moves a camera so that a chosen transform stays at the center of its view, and can keep the view
 * inside the bounds of the AutoTileMap singleton. Each LateUpdate, RunTraking finds the camera
 * position that centers the target, eases toward it with SmoothDamp, then pushes the camera back
 * inside the map rectangle. The map rectangle is built lazily and cached until ResetCamera or
 * CameraSetTrakingPosition clears its flag. The view size is cached until ZoomRate changes.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;
using System;


[System.Serializable]
public class CameraTracking
{
    public Transform TargetObject;              //추적할 객체
    public bool IsMove = true;                  //움직일 수 있는 지 여부

    /// <summary>
    /// Passed to SmoothDamp as the smooth time, so larger values make the camera lag further behind
    /// the target.
    /// </summary>
    public float LateSpeed = 0.3f;              //추적 딜레이 정도

    public bool IsKeepInside  = true;           //항상 맵 안에 있을 지 여부
}

//카메라 이동 컴포넌트
[DisallowMultipleComponent]
public class MoveCamera : BaseCamera
{
    [SerializeField]
    public CameraTracking TrakingSetting = new CameraTracking();

    private bool IsTrakingRectCreate = false;
    /// <summary>
    /// SmoothDamp reads and updates this velocity every frame, which keeps the motion continuous
    /// across frames.
    /// </summary>
    private Vector3 TrakingSpeed = Vector3.zero;        //추적 방향 벡터

    private Rect TrakingRect = new Rect();
    /// <summary>
    /// Starting at -1 makes the first GetCameraRect call compute the view corners.
    /// </summary>
    private float PrevZoom = -1;
    private Vector3 RectLeftBottom = Vector3.zero;
    private Vector3 RectRightTop = Vector3.zero;

    //시작되면
    protected override void Start()
    {
        base.Start();
        Vector3 Temp = new Vector3();

        if (IsTargetTrakingVector(ref Temp))
            transform.position = Temp;

    }

    //카메라 원 추적 방향으로 이동 시키기
    public void CameraSetTrakingPosition()
    {
        // Clearing the flag makes GetTrakingRect rebuild the map rectangle from the current map.
        IsTrakingRectCreate = false;

        GetTrakingRect();
        Vector3 Temp = new Vector3();

        if (IsTargetTrakingVector(ref Temp))
        {
            // Only x and y follow the target, and the saved z puts the camera's depth back.
            float z = transform.position.z;
            transform.position = Temp;
            Temp = transform.position;
            Temp.z = z;
            transform.position = Temp;
        }
    }

    //업데이트
    protected override void Update()
    {
        base.Update();
    }

    //추적 메소드 실행
    void LateUpdate()
    {
        // Running in LateUpdate lets the target finish this frame's Update movement before the
        // camera follows it.
        RunTraking();
    }

    //강제 위치 이동 메소드
    public void ResetCamera(Vector3 _pos)
    {
        IsTrakingRectCreate = false;
        // Keeps the current z and clears the map rectangle cache.
        transform.position = new Vector3(_pos.x, _pos.y, transform.localPosition.z);
    }

    //카메라 객체의 Rect 는?
    public Rect GetCameraRect()
    {
        Rect _Rect = new Rect();

        if (PrevZoom != ZoomRate)
        {
            PrevZoom = ZoomRate;

            // The corners are taken at a depth equal to the camera's negative local z and are
            // refreshed only when the zoom changes. Only their difference is used below.
            RectLeftBottom = cameraObject.ViewportToWorldPoint(new Vector3(0, 0, transform.localPosition.z * -1));
            RectRightTop = cameraObject.ViewportToWorldPoint(new Vector3(1, 1, transform.localPosition.z * -1));
        }


        _Rect.width = RectRightTop.x - RectLeftBottom.x;
        _Rect.height = RectRightTop.y - RectLeftBottom.y;

        // The size comes from the cached corners, but the center follows the current position, so
        // panning needs no recompute.
        _Rect.center = transform.position;

        return _Rect;
    }

    //추적 메소드
    private void RunTraking()
    {
        Vector3 _TargetPos = new Vector3();

        //만약 추적 활성화 상태가 아니거나 추적 오브젝트가 없다면
        if (IsTargetTrakingVector(ref _TargetPos) == false)
            return;

        transform.position = Vector3.SmoothDamp(transform.position, _TargetPos, ref TrakingSpeed, TrakingSetting.LateSpeed);

        //만약 맵 밖으로 나가지 않는 설정 상태가 아니면
        if (TrakingSetting.IsKeepInside == false)
            return;

        //카메라 Rect 를 구한다
        Rect CameraRect = GetCameraRect();


        //밖보정 벡터
        Vector3 AdjustPos = Vector3.zero;

        //Rect 3 / 4분면
        Rect NoneOutModeRect = GetTrakingRect();
        // The map rectangle extends downward from the map's transform position, so y is moved to
        // its bottom edge.
        NoneOutModeRect.y -= NoneOutModeRect.height;


        //각 Rect 면에 대한 벌어진 간격
        float Temp_Left = CameraRect.x < NoneOutModeRect.x ? NoneOutModeRect.x - CameraRect.x : 0;
        float Temp_Right = CameraRect.xMax > NoneOutModeRect.xMax ? NoneOutModeRect.xMax - CameraRect.xMax : 0;

        float Temp_Bottom = CameraRect.y < NoneOutModeRect.y ? NoneOutModeRect.y - CameraRect.y : 0;
        float Temp_Top = CameraRect.yMax > NoneOutModeRect.yMax ? NoneOutModeRect.yMax - CameraRect.yMax : 0;

        // When the view overflows both sides, for example a view of -5..25 over a map of 0..20,
        // the camera is centered on the map instead.
        AdjustPos.x = Temp_Left != 0 && Temp_Right != 0 ? NoneOutModeRect.center.x - transform.position.x : Temp_Left + Temp_Right;
        AdjustPos.y = Temp_Bottom != 0 && Temp_Top != 0 ? NoneOutModeRect.center.y - transform.position.y : Temp_Top + Temp_Bottom;

        transform.position += AdjustPos;
    }

    //강제로 보정시키기
    public void RequestKeepInside()
    {
        //카메라 Rect 를 구한다
        Rect CameraRect = GetCameraRect();


        //밖보정 벡터
        Vector3 AdjustPos = Vector3.zero;

        //Rect 3 / 4분면
        Rect NoneOutModeRect = GetTrakingRect();
        // Unlike RunTraking, this runs even when IsKeepInside is false or no target is set.
        NoneOutModeRect.y -= NoneOutModeRect.height;


        //각 Rect 면에 대한 벌어진 간격
        float Temp_Left = CameraRect.x < NoneOutModeRect.x ? NoneOutModeRect.x - CameraRect.x : 0;
        float Temp_Right = CameraRect.xMax > NoneOutModeRect.xMax ? NoneOutModeRect.xMax - CameraRect.xMax : 0;

        float Temp_Bottom = CameraRect.y < NoneOutModeRect.y ? NoneOutModeRect.y - CameraRect.y : 0;
        float Temp_Top = CameraRect.yMax > NoneOutModeRect.yMax ? NoneOutModeRect.yMax - CameraRect.yMax : 0;

        AdjustPos.x = (Temp_Left != 0 && Temp_Right != 0) ? NoneOutModeRect.center.x - transform.position.x : Temp_Left + Temp_Right;
        AdjustPos.y = (Temp_Bottom != 0 && Temp_Top != 0) ? NoneOutModeRect.center.y - transform.position.y : Temp_Top + Temp_Bottom;

        transform.position += AdjustPos;
    }

    //추적 방향 벡터를 가져오기
    private bool IsTargetTrakingVector(ref Vector3 _value)
    {
        if (TrakingSetting.IsMove == false)
            return false;

        if (TrakingSetting.TargetObject == null)
            return false;

        Vector3 Temp_PosibilityPos = cameraObject.WorldToViewportPoint(TrakingSetting.TargetObject.position);
        // This is the offset from the world point at the view center, at the target's own depth,
        // to the target. Adding it to the camera position puts the target at the center of the
        // viewport.
        Vector3 Temp_Pos = TrakingSetting.TargetObject.position - cameraObject.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, Temp_PosibilityPos.z));

        _value = transform.position + Temp_Pos;

        return true;
    }

    //TrakingRect 구하기
    public Rect GetTrakingRect()
    {
        if (IsTrakingRectCreate == false)
        {
            IsTrakingRectCreate = true;

            // The map size in world units is the tile count times the cell size on each axis.
            float _rectX_calc = AutoTileMap.Instance.MapTileWidth * AutoTileMap.Instance.CellSize.x;
            float _rectY_calc = AutoTileMap.Instance.MapTileHeight * AutoTileMap.Instance.CellSize.y;

            TrakingRect.width = _rectX_calc;
            TrakingRect.height = _rectY_calc;

            TrakingRect.x = AutoTileMap.Instance.transform.position.x;
            TrakingRect.y = AutoTileMap.Instance.transform.position.y;
        }

        return TrakingRect;
    }

    //추적 객체 설정
    public void SetTrakingTarget(Transform _obj)
    {
        TrakingSetting.TargetObject = null;

        // TrakingSpeed is kept, so the camera eases from its current motion toward the new target.
        TrakingSetting.TargetObject = _obj;
    }
}
