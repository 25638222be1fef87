/*
 * Builds a smoothed curve through the WayPoint transforms and splits it by waypoint. Sections
 * before the current waypoint become a flat strip mesh, and the section up to the next waypoint
 * gets cubeClone markers. In the editor, OnDrawGizmos draws the whole path solid. SetCurr switches
 * to runtime, sets both indices and rebuilds. Update then reveals the markers one by one and
 * notifies a receiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapWayPoint_line : MonoBehaviour 
{
	public float Width = 1;
	public int SmoothArg = 10;
	private bool IsEdit = true;
	public Transform[] WayPoint; 
	public int dashedArg = 3;
	
	public GameObject cubeClone;
    private List<GameObject> cubeList = new List<GameObject>();

	/// <summary>
	/// Sections with an index below this are solid; sections from it up to dashedIndex get markers.
	/// </summary>
	private int realLineIndex; 
	private int dashedIndex;    
	
	private MeshFilter meshFilter;
	private GameObject dasheds;

    //플레이 처리 관련.    
    bool         m_dashedPlay;
    int          m_nDashedIndex;
    GameObject   m_receiver;

    void OnDrawGizmos () 
	{	
		if(IsEdit)
		{
			// Every section index is below the waypoint count, so the whole path draws solid and
			// no markers are made.
			realLineIndex = WayPoint.Length;
			dashedIndex = 0;
			DrawWayPoint(true);
			if(WayPoint.Length > 0)
				Graphics.DrawMeshNow(meshFilter.sharedMesh, Matrix4x4.identity);
		}

	}
	
	void DrawWayPoint(bool bInEdit=false)
	{
		// These overwrite the Inspector values on every build: the strip is one unit wide and a
		// marker goes on every second sample.
		dashedArg = 2;
		Width = 1f;

		if(WayPoint.Length <= 0)
			return;
		
		Vector3[] Paths = new Vector3[WayPoint.Length];

		//===================
		// WayPoints 수집
		for(int i = 0 ; i < WayPoint.Length ; ++i)
		{
			if(WayPoint[i] != null)
				Paths[i] = WayPoint[i].position;
		}
			
		Paths = PathControlPointGenerator(Paths);
		
		int SmoothAmount = WayPoint.Length * SmoothArg;
		
		//=========================================
		// 메쉬필터 재설정
		if(null == meshFilter)
			meshFilter = GetComponent<MeshFilter>(); 
		
		if(meshFilter.sharedMesh == null)
		{
			meshFilter.sharedMesh = new Mesh();
			meshFilter.sharedMesh.name = "MapWayPoint";
		}
		else
			meshFilter.sharedMesh.Clear();

		//==========================================
		List<stRealLine> realLineList = new List<stRealLine>();
		List<stDashed> dashedList = new List<stDashed>();
		
		for(int i = 1 ; i <= SmoothAmount ; ++i)
		{
			//===================================
			// 첫번째 점
			float t = (float)i / SmoothAmount;
			int CurrPt = 0;
			Vector3 position1 = Interp(Paths, t , out CurrPt);
			
			//=====================================
			// 두번째 점
			float t2 = (float)(i + 1) / SmoothAmount;
			int CurrPt2 = 0;
			Vector3 position2 = Interp(Paths, t2 , out CurrPt2);
			
			// Section indices only grow with t, so solid samples always run i = 1 up to some k,
			// which the vertex indexing below relies on.
			if(CurrPt < realLineIndex) //실선 처리
			{
				//===================
				// 벡터 외적, 현재지접과 다음점으로 결정한 다음접점을 비교해서 수직인 점 생성.
				Vector3 Point1 = position1 - Quaternion.Euler(new Vector3(0f, 90f, 0f)) *
					(position2 - position1).normalized * Width / 2;
				Point1.y = position1.y;
				
				Vector3 Point2 = position1  + Quaternion.Euler(new Vector3(0f, 90f, 0f)) *
					(position2 - position1).normalized * Width / 2;
				Point2.y = position1.y;
				
				stRealLine realLine = new stRealLine();
				realLine.i = i;
				realLine.Point1 = Point2;
				realLine.Point2 = Point1;

                // U alternates between 0 and 1 per sample, so the texture repeats every two
                // samples; V runs from 0 to 1 across the width.
                if (i % 2 == 0)
                {
                    realLine.uv1 = new Vector2(0.0f, 0.0f);
                    realLine.uv2 = new Vector2(0.0f, 1.0f);
                }
                else
                {
                    realLine.uv1 = new Vector2(1.0f, 0.0f);
                    realLine.uv2 = new Vector2(1.0f, 1.0f);
                }

                realLineList.Add(realLine);
			}
			else if( CurrPt < dashedIndex && i % dashedArg == 0 ) //점선 처리, 개수는 중요하지 않으며 피봇 이펙트 이기때문.
			{
				// Reached on every dashedArg-th sample in the section from realLineIndex below
				// dashedIndex; the next sample is kept to aim the marker.
				stDashed dashed = new stDashed();
				dashed.Point1 = position1;
				dashed.Point2 = position2;
				
				dashedList.Add(dashed);
			}
		}
		
		int count = realLineList.Count;
		
		if(count > 0)
		{
			Vector2[] uvs = new Vector2[count * 2];
            Color[] colors = new Color[count * 2];
			Vector3[] vertexs = new Vector3[count * 2];
			
			for(int i = 0 ; i < count ; i++)
			{
				stRealLine line = realLineList[i];
				
				vertexs[line.i * 2 -2] = line.Point1;
				vertexs[line.i * 2 -1] = line.Point2;
				
				uvs[line.i * 2 -2] = line.uv1;
				uvs[line.i * 2 -1] = line.uv2;

                colors[line.i * 2 - 2] = Color.white;
                colors[line.i * 2 - 1] = Color.white;
            }
			
			// A strip of n rows has 2n vertices and 2n-2 triangles; with nothing solid, the mesh
			// stays cleared.
			int triNum = count * 2 -2;
			int[] tris = new int[triNum *3 ];
			
			for(int i = 0; i < count * 2 -2 ; ++i)
			{
				for(int j = 0; j < 3 ; ++j)
				{
					// Odd triangles reverse their order to keep one winding; for three rows:
					// (0,1,2), (3,2,1), (2,3,4), (5,4,3).
					if(i % 2 == 0)
						tris[3 * i + j] = i + j;
					else
						tris[3 * i + j] = i + 2 - j;
				}
			}
			
			meshFilter.sharedMesh.vertices = vertexs;
			meshFilter.sharedMesh.uv = uvs;
			meshFilter.sharedMesh.triangles = tris;
            meshFilter.sharedMesh.colors = colors;
		}

        if (bInEdit == false)
        {
            // Markers and the Dasheds object from the last build are destroyed before new ones are
            // made under a fresh Dasheds object.
            foreach (var cube in cubeList)
                Destroy(cube); cubeList.Clear();
            Destroy(dasheds);
            dasheds = new GameObject("Dasheds");
            for (int i = 0, max = dashedList.Count; i < max; ++i)
            {
                stDashed dashed = dashedList[i];

                if (cubeClone != null)
                {
                    GameObject cube = Instantiate(cubeClone);
                    cube.name = "WayPoint_Dashed" + i.ToString();
                    cube.transform.position = dashed.Point1;
                    cube.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                    cube.transform.LookAt(dashed.Point2);
                    cube.transform.Rotate(new Vector3(270, 0, 0));
                    cube.transform.parent = dasheds.transform;
                    cubeList.Add(cube);

                    //===================
                    // 색상.
                    MeshRenderer meshRenderer = cube.GetComponent<MeshRenderer>();
                    meshRenderer.material.SetColor("_Color", Color.white);
                }
            }
        }
	}

	//===============================
	// 시작점과 종료점으로 제어점 생성
	Vector3[] PathControlPointGenerator(Vector3[] path)
	{
		Vector3[] Path = path;
		
		Vector3[] vector3s;
		
		int offset = 2;
		
		//Create the new array.
		vector3s = new Vector3[Path.Length + offset];
		// Points shift up one slot and the ends are duplicated so the spline has end neighbours;
		// A,B,C becomes A,A,B,C,C.
		System.Array.Copy(Path,0,vector3s,1,Path.Length);
		
		//Populate calculate values for the first and last points.
		vector3s[0] = vector3s[1];
		vector3s[vector3s.Length-1] = vector3s[vector3s.Length-2];
		
		//Is this a closed, continuous loop? If so, we can use a different calculation for the first
		//and last control points.
		if(vector3s[1] == vector3s[vector3s.Length-2])
		{
			// When the path ends where it starts, the padding wraps instead: A,B,C,A becomes
			// C,A,B,C,A,B.
			Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
			System.Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
			tmpLoopSpline[0]=tmpLoopSpline[tmpLoopSpline.Length-3];
			tmpLoopSpline[tmpLoopSpline.Length-1]=tmpLoopSpline[2];
			vector3s = new Vector3[tmpLoopSpline.Length];
			System.Array.Copy(tmpLoopSpline,vector3s,tmpLoopSpline.Length);
		}

        return vector3s;
    }
    
	//=========================================
    // 들어온 점들과 시간에 따른 현재위치 리턴.
 	//=========================================
	Vector3 Interp(Vector3[] pts, float t ,out int currPt)
	{
		// N waypoints padded to N+2 points give N-1 sections; t 0.5 over 3 sections gives currPt 1
		// and u 0.5, halfway between waypoints 1 and 2.
		int numSections = pts.Length - 3;
		currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - currPt;

        if (currPt <= 0)
            currPt = 0;

        if (pts.Length <= 3)
            return Vector3.zero;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        
        // Catmull-Rom form: u 0 returns b and u 1 returns c, while a and d shape the tangents.
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }
	
	//=======================================================
    // 메시지 처리 함수들
    // (1) 플레이어 위치에 따른 점선,실선 그려주기
    // (2) 다음웨이포인트로의 리드에 따른 점선 보여주기/숨기기
    // (3) 맵 준비완료후 선 애니메이션 플레이
	public void SetCurr(object arg)
	{
        IsEdit = false;

		// The argument is the string current$next; IsEdit is already cleared, so even an early
		// return stops gizmo drawing.
		string[] args = ((string)arg).Split('$');
		string _curr = args[0];
		string _next = args[1];

        if (string.IsNullOrEmpty(_curr))
            return;

		realLineIndex = 0;
		dashedIndex = 0;
		bool isSet = false;
		
        for(int i = 0 , max = WayPoint.Length; i< max; ++i)
        {
            // Matching is by name and the last match wins; W2$W3 gives sections 0 and 1 solid and
            // markers on section 2.
            if (WayPoint[i].name.Equals(_curr))
            {
                realLineIndex = i;
                isSet = true;
            }
            
			if (_next.Equals("0") == false && WayPoint[i].name.Equals(_next))
                dashedIndex = i;
        }

        // An unknown current name draws the whole path solid, while 0 leaves nothing solid.
        if (!isSet && _curr != "0")
            realLineIndex = WayPoint.Length;

		DrawWayPoint();
	}
    
    public void SetDashedVisible(object arg)
    {
        bool visible = System.Convert.ToBoolean(arg);
        for (int i = 0, max = cubeList.Count; i < max; ++i)
        {
            cubeList[i].SetActive(visible);
        }
    }
    
	public void PlayDashedAnimation(object arg)
	{
		m_dashedPlay = true;
		m_nDashedIndex = 0;
        m_receiver = (GameObject)arg;
	}

	void Update()
	{
		if(m_dashedPlay)
		{
			if(m_nDashedIndex < cubeList.Count)
			{
				// One marker is shown per frame whose number divides by 5, about 12 per second at
				// 60 fps; markers are only activated here.
				if(Time.frameCount % 5 == 0)
				{
					cubeList[m_nDashedIndex].SetActive(true);
					m_nDashedIndex++;
				}
			}
			else
			{
                if (m_receiver != null)
                    m_receiver.SendMessage("DashedPlayFinished", null, SendMessageOptions.DontRequireReceiver);
                m_dashedPlay = false;
			}
		}
	}    
}
