using UnityEngine;
using UnityEngine.UI;

public class WarpScroll : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    private int     m_posReset;
    public void PosReset()
    {
        m_posReset = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // The reset is applied in Update, not in PosReset. A value of 0 is the bottom of the
        // scroll range.
        if( m_posReset == 1 )
        {
            GetComponent<ScrollRect>().verticalNormalizedPosition = 0.0f;
            m_posReset = 0;
        }
    }
}
