/*
 * Loads a scene's waypoint list from an XML text resource and publishes it, with the scene
 * settings, through static fields. Start copies the inspector values into statics and rebuilds
 * lis_WayPoint from each WAYPOINT element. It sets g_bLoad_Done last, so readers can wait for a
 * complete list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class gDat_Battle : MonoBehaviour
{
    /// <summary>
    /// One waypoint: a centre point, two side points, side directions and lengths derived from
    /// them, and four values P0–P3 stored as read.
    /// </summary>
    public class clsWayPoint
    {
        public Vector3 v3Centre;
        public Vector3 v3Left;
        public Vector3 v3Right;
        public Vector3 v3Left_Dir;
        public Vector3 v3Right_Dir;
        public float fLen_Left;
        public float fLen_Right;

        public float P0;
        public float P1;
        public float P2;
        public float P3;
    }
    public static int ntest;
    public int g_nSceneID = 0;
    public static int g_s_nSceneID = 0;

    public string g_stWPFileName;   // Way Point File is loaded from resources "xml/xxx"
    public static string g_st_stWPFileName;

    public bool g_bClockWise = true;        // For Auto pilot direction

    private int g_nGameMode = 1;

    public static bool g_bLoad_Done = false;
    public static bool g_st_bClockWise = true;

    public static List<GameObject> g_lis_gameobj;         // To destory --- when game is destoryed
    public static bool g_b_init = false;

    public static List<clsWayPoint> lis_WayPoint;

    static Action<XMLInStream> nf;

    // Use this for initialization
    void Start () {
        g_st_bClockWise = g_bClockWise;
        g_st_stWPFileName = g_stWPFileName;
        lis_WayPoint = new List<clsWayPoint>();
        // The object list is created once and, being static, survives later scenes, but it is
        // emptied on every Start.
        if (!g_b_init)
        {
            g_lis_gameobj = new List<GameObject>();
            g_b_init = true;
        }
        g_lis_gameobj.Clear();
        
        // A missing resource makes txtWP null and the next line throws, leaving g_bLoad_Done false.
        TextAsset txtWP = (TextAsset)Resources.Load("xml/" + g_stWPFileName, typeof(TextAsset));
        string stWP = txtWP.ToString();

        XMLInStream xmlStream = new XMLInStream(stWP);
        xmlStream.List("WAYPOINT", (XMLInStream entryStream) => {

            int nID;
            float x0, y0, z0, x1, y1, z1, x2, y2, z2, p0, p1, p2, p3;
            entryStream.Attribute("ID", out nID).
                            Attribute("x0", out x0).Attribute("y0", out y0).Attribute("z0", out z0).
                            Attribute("x1", out x1).Attribute("y1", out y1).Attribute("z1", out z1).
                            Attribute("x2", out x2).Attribute("y2", out y2).Attribute("z2", out z2).
                            Attribute("P0", out p0).Attribute("P1", out p1).Attribute("P2", out p2).Attribute("P3", out p3);

            clsWayPoint tmp_way = new clsWayPoint();
            tmp_way.v3Centre.x = x0;
            tmp_way.v3Centre.y = y0;
            tmp_way.v3Centre.z = z0;

            tmp_way.v3Left.x = x1;
            tmp_way.v3Left.y = y1;
            tmp_way.v3Left.z = z1;

            tmp_way.v3Right.x = x2;
            tmp_way.v3Right.y = y2;
            tmp_way.v3Right.z = z2;

            tmp_way.P0 = p0;
            tmp_way.P1 = p1;
            tmp_way.P2 = p2;
            tmp_way.P3 = p3;

            // Each direction is one fifth of the offset from the centre to a side point:
            // v3Right_Dir uses v3Left, and v3Left_Dir uses v3Right. For example, a v3Left 10 units
            // from the centre gives a v3Right_Dir of length 2, stored in fLen_Left.
            tmp_way.v3Right_Dir = (tmp_way.v3Left - tmp_way.v3Centre) / 5.0f;

            tmp_way.v3Left_Dir = (tmp_way.v3Right - tmp_way.v3Centre) / 5.0f;
            tmp_way.fLen_Right = Vector3.Magnitude(tmp_way.v3Left_Dir);
            tmp_way.fLen_Left = Vector3.Magnitude(tmp_way.v3Right_Dir);

            lis_WayPoint.Add(tmp_way);
        });

        g_s_nSceneID = g_nSceneID;
        // This is set only after every waypoint has been added. Start never clears it, so it stays
        // true from an earlier load when Start runs again.
        g_bLoad_Done = true;
    }
}
