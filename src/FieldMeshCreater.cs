/*
 * Builds and updates one four-corner mesh covering a rectangle of grid cells in an isometric
 * layout, and hands it to the MeshFilter and, if present, the MeshCollider. SetSize rebuilds
 * geometry only when the size changes, SetColor writes one color to all four vertices, and
 * SetBlink drives the alpha back and forth through valueupdate. Once m_hasColor is set, SetMesh
 * reapplies the stored colors after each rebuild.
 */
using UnityEngine;

/// フィールドの範囲用メッシュを作る人
public class FieldMeshCreater : MonoBehaviour
{
	Mesh m_mesh;
    /// <summary>
    /// Screen offset of one grid step: a step along x moves by (+OFFSET_X, +OFFSET_Y), a step along
    /// y by (+OFFSET_X, -OFFSET_Y).
    /// </summary>
    public static float OFFSET_X = 50.0f;
    public static float OFFSET_Y = 25.0f;
    
    Vector2 m_size;
 
    Vector3[] newVertices = new Vector3[4];   
    Vector2[] newUV = new Vector2[4];
    int[] newTriangles = new int[6];
    Color32[] colors = new Color32[4];
    bool m_hasColor;
    
    // サイズをセットする
    public void SetSize( Vector2 size )
    {
        if( m_mesh == null )
        {
            m_mesh = new Mesh();
        }
        
        // m_size starts at (0,0), so a first call with (0,0) builds nothing; an unchanged size
        // skips the rebuild.
        if( m_size != size )
        {
            this.m_size = size;
            SetMesh();
        }
    }
    
    // 色をセットする
    public void SetColor( Color color )
    {
        if( m_mesh == null )
        {
            m_mesh = new Mesh();
        }

        for( int i = 0; i < colors.Length; ++i )
        {
            colors[i] = color;
        }
        
        m_hasColor = true;
        m_mesh.colors32 = colors;
    }
    
    // 点滅する
    public void SetBlink( float time )
    {
  
        // iTween calls valueupdate by name on each update with a value going from 0.8 to 0.3 and
        // back, so renaming that method stops the blink.
        iTween.ValueTo( gameObject,  iTween.Hash( "from", 0.8, "to", 0.3, "onupdate", "valueupdate", "time", time, "looptype", iTween.LoopType.pingPong ) );
    }
    
    void valueupdate( float value )
    {
        // Keeps the current RGB from the first vertex and replaces only alpha.
        var color = (Color)m_mesh.colors32[0];
        color.a = value;
        SetColor( color );
    }
    
    public void SetVisible( bool visible )
    {
        renderer.enabled = visible;
    }

    // メッシュを作る
    private void SetMesh()
    {
        // Corners of the grid diamond. With size (2,1): v0 (-50,0), v1 (0,-25), v2 (100,25), v3
        // (50,50); v1 and v3 are v0 moved by size.y and size.x grid steps, and v2 is moved by
        // both.
        newVertices[0] = new Vector3( -OFFSET_X,                0.0f, 0.0f);
        newVertices[1] = new Vector3( (m_size.y-1) * OFFSET_X,     -m_size.y * OFFSET_Y, 0.0f);
        newVertices[2] = new Vector3( (m_size.x+m_size.y-1) * OFFSET_X,     (m_size.x-m_size.y) * OFFSET_Y, 0.0f);
        newVertices[3] = new Vector3((m_size.x-1)*OFFSET_X,         m_size.x*OFFSET_Y, 0.0f);

        
        newUV[0] = new Vector2(0f, 0f);
        newUV[1] = new Vector2(0f, 1f);
        newUV[2] = new Vector2(1f, 1f);
        newUV[3] = new Vector2(1f, 0f);

        newTriangles[0] = 2;
        newTriangles[1] = 1;
        newTriangles[2] = 0;
        newTriangles[3] = 0;
        newTriangles[4] = 3;
        newTriangles[5] = 2;
        
       
        m_mesh.vertices = newVertices;
        m_mesh.uv = newUV;
        m_mesh.triangles = newTriangles;
        if( m_hasColor )
        {
            m_mesh.colors32 = colors;
        }
        m_mesh.RecalculateNormals();
        m_mesh.RecalculateBounds();
        
        GetComponent<MeshFilter>().sharedMesh = m_mesh;
        GetComponent<MeshFilter>().sharedMesh.name = "myMesh";
        MeshCollider col = GetComponent<MeshCollider>();
        if( col != null )
        {
            // Clearing first makes the collider take the updated geometry, since the same mesh
            // instance is assigned again.
            col.sharedMesh = null;
            col.sharedMesh = m_mesh;
        }
    }
    
    // material setter
    public void SetMaterial( Material mat )
    {
        
        this.renderer.material = mat;
    }
}
