using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// A table of rows {"id": …, "&lt;language&gt;": …} read from a text asset of Resources.
/// </summary>
public class RenterixJsonFile
{
	private JArray m_rows;

	public RenterixJsonFile( string name )
	{
		TextAsset asset = Resources.Load<TextAsset>( name );
		if( asset != null ){
			m_rows = JArray.Parse( asset.text );
		}
	}

	public bool IsReadEnd()
	{
		return m_rows != null;
	}

	public string[] GetIdArray()
	{
		return GetDataArray( "id" );
	}

	// idと同じ順番
	public string[] GetDataArray( string langName )
	{
		string[] data = new string[m_rows.Count];
		for( int i = 0; i < data.Length; i++ ){
			data[i] = (string)m_rows[i][langName] ?? "";
		}
		return data;
	}
}
