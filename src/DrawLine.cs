using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Each press spawns a new "Letter" object with its own LineRenderer. Earlier strokes stay on
/// screen.
/// </summary>
public class DrawLine : MonoBehaviour {
	
	//Line ends
	struct myLine 
	{
		public Vector3 StartPoint;
		public Vector3 EndPoint;
	};

	private LineRenderer line,line1;
	private bool isMousePressed;       //Mouse Pressed
	private List<Vector3> pointsList;       //To store mouse points that helps in line drawing
	private Vector3 mousePos;

    private GameObject lineObj;

	// Use this for initialization
	void Awake () {

        Vector3[] positions = iTweenPath.GetPath("C");
		
	}

    void addLineRender(GameObject ldr ) {

        // Points line and pointsList at the new stroke. The previous renderer keeps its vertices.
        line = ldr.AddComponent<LineRenderer>();

        line.material = new Material(Shader.Find("Particles/Additive"));
        line.SetVertexCount(0);
        line.SetWidth(0.5f, 0.5f);
        line.SetColors(Color.blue, Color.blue);
        line.useWorldSpace = true;
        isMousePressed = false;
        pointsList = new List<Vector3>();
     }


	// Update is called once per frame
	void Update () {
                
                if (Input.GetMouseButtonDown(0))   //Mouse is pressed
                {
                   
                    addLineRender((GameObject)Instantiate(Resources.Load("Letter")));

                    isMousePressed = true;
                    line.SetVertexCount(0);
                    pointsList.RemoveRange(0, pointsList.Count);
                    line.SetColors(Color.blue, Color.blue);

                    
                }
                else if (Input.GetMouseButtonUp(0))   //Mouse is releases
                {
                    isMousePressed = false;
                }
                    
                if (isMousePressed)
                { //Mouse is stilll pressed
                    
                    mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePos.z = 0;
                    // Contains uses exact equality, so holding still adds nothing, but any tiny
                    // move adds a vertex.
                    if (!pointsList.Contains(mousePos))
                    {
                        pointsList.Add(mousePos);
                        line.SetVertexCount(pointsList.Count);
                        line.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                    }
                }

            
	}

    
    
	/// <summary>
	/// Checks the newest segment against every earlier one. For 4 points it tests 2-3 against 0-1
	/// and 1-2.
	/// </summary>
	bool isLineCollide()
	{

		if (pointsList.Count < 2)
			return false;   
		
		myLine[] lineList = new myLine[pointsList.Count - 1];  //create line list 
		// With one segment nothing earlier exists, and the loop below runs zero times.
		if (pointsList.Count - 1 > 1) {
			for(int i = 0 ; i < pointsList.Count - 1 ; i++)
			{
				lineList [i].StartPoint = pointsList [i];
				lineList[i].EndPoint = pointsList [i+1];
			}
		}

		for (int i = 0; i < pointsList.Count - 2 ; i++) {

			myLine line;
			line.StartPoint = pointsList[pointsList.Count - 2];
			line.EndPoint = pointsList[pointsList.Count - 1];
			
			if (isLinesIntersect(lineList[i] , line) == true)
				return true;
		}
		
		return false;
		
	}
	
	bool checkPoints(Vector3 pointA, Vector3 pointB)
	{
		// Compares x and y exactly and ignores z.
		return pointA.x == pointB.x && pointA.y == pointB.y;
	}
	
	bool isLinesIntersect(myLine L1, myLine L2)
	{
		// Segments sharing any endpoint count as not intersecting.
		if (checkPoints(L1.StartPoint, L2.StartPoint) ||
			checkPoints(L1.StartPoint, L2.EndPoint) ||
			checkPoints(L1.EndPoint, L2.StartPoint) ||
			checkPoints(L1.EndPoint, L2.EndPoint))
			return false; // Lines are connected.
		
		// The bounding boxes overlap, touching edges included, and each segment's ends lie on
		// opposite sides of the other's line, or on it.
		return  (Mathf.Max(L1.StartPoint.x, L1.EndPoint.x) >= Mathf.Min(L2.StartPoint.x, L2.EndPoint.x) 
		         && Mathf.Max(L2.StartPoint.x, L2.EndPoint.x) >= Mathf.Min(L1.StartPoint.x, L1.EndPoint.x)
		         && Mathf.Max(L1.StartPoint.y, L1.EndPoint.y) >= Mathf.Min(L2.StartPoint.y, L2.EndPoint.y) 
		         && Mathf.Max(L2.StartPoint.y, L2.EndPoint.y) >= Mathf.Min(L1.StartPoint.y, L1.EndPoint.y)
		         && side(L1, L2.StartPoint) * side(L1, L2.EndPoint) <= 0
		         && side(L2, L1.StartPoint) * side(L2, L1.EndPoint) <= 0);
	}

	// The cross product of the segment with the point: its sign gives the side, 0 on the line.
	float side(myLine L, Vector3 p)
	{
		return (L.EndPoint.x - L.StartPoint.x) * (p.y - L.StartPoint.y) - (L.EndPoint.y - L.StartPoint.y) * (p.x - L.StartPoint.x);
	}


	
}
