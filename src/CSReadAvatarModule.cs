/*
 * Builds three lookup tables of avatar parts (face models, skin colours and breast sizes) from the
 * "AvatarModule" text data. Each record's column 2 is a JSON object whose "mod", "color" and
 * "size" keys decide which tables get an entry, all keyed by column 0, so one record may add to
 * several tables. The static constructor creates a single instance, reached through s_instance.
 * Init fills the tables and the getters read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSReadAvatarModule
{
	public static CSReadAvatarModule s_instance{ get; private set; }

	static CSReadAvatarModule()
	{
		s_instance = new CSReadAvatarModule();
	}

	Dictionary<string ,CSModuleFace> m_ModuleFace = new Dictionary<string ,CSModuleFace>();
	Dictionary<string ,CSModuleSkin> m_ModuleSkin = new Dictionary<string ,CSModuleSkin>();
	Dictionary<string ,CSModuleBreast> m_ModuleBreast = new Dictionary<string ,CSModuleBreast>();

	private CSReadAvatarModule(){}

	public void  Init()
	{
		// The tables are cleared rather than replaced, so dictionaries handed out earlier by the
		// Get*AllData methods see the reload. An ID repeated within one load makes Add throw.
		m_ModuleFace.Clear();
		m_ModuleSkin.Clear();
		m_ModuleBreast.Clear();

		string _DataPath = CSDatabase.instance.LoadTextData( "AvatarModule" , "UrlFile" , true );
		CSDatabase.instance.ParseTextData( _DataPath , ( string[] _DataArray ) => 
		{
			Hashtable table = MiniJSON.jsonDecode( _DataArray[2] ) as Hashtable;
			if( table.ContainsKey( "mod" ) == true )
			{
				CSModuleFace _ModuleFace = new CSModuleFace();

				_ModuleFace.m_ID = _DataArray[0];
				_ModuleFace.m_Model = table["mod"].ToString();

				m_ModuleFace.Add( _ModuleFace.m_ID , _ModuleFace );
			}

			if( table.ContainsKey( "color" ) == true )
			{
				CSModuleSkin _ModuleSkin = new CSModuleSkin();

				_ModuleSkin.m_ID = _DataArray[0] as string;

				Hashtable _colorTable = table["color"] as Hashtable;
				if( _colorTable.ContainsKey( "R" ) == true )
				{
					// TryParse writes 0 to the field when the text is not a number, and a missing
					// key leaves the field untouched.
					float.TryParse( _colorTable["R"].ToString() , out _ModuleSkin.m_ColorR );
				}

				if( _colorTable.ContainsKey( "G" ) == true )
				{
					float.TryParse( _colorTable["G"].ToString() , out _ModuleSkin.m_ColorG );
				}

				if( _colorTable.ContainsKey( "B" ) == true )
				{
					float.TryParse( _colorTable["B"].ToString() , out _ModuleSkin.m_ColorB );
				}

				m_ModuleSkin.Add( _ModuleSkin.m_ID , _ModuleSkin );
			}

			if( table.ContainsKey( "size" ) == true )
			{
				CSModuleBreast _ModuleBreast = new CSModuleBreast();

				_ModuleBreast.m_ID = _DataArray[0] as string;

				Hashtable _sizeTable = table["size"] as Hashtable;
				// The same pattern applies to the four sizes L, M, S and SS.
				if( _sizeTable.ContainsKey( "L" ) == true )
				{
					float.TryParse( _sizeTable["L"].ToString() , out _ModuleBreast.m_SizeL );
				}

				if( _sizeTable.ContainsKey( "M" ) == true )
				{
					float.TryParse( _sizeTable["M"].ToString() , out _ModuleBreast.m_SizeM );
				}

				if( _sizeTable.ContainsKey( "S" ) == true )
				{
					float.TryParse( _sizeTable["S"].ToString() , out _ModuleBreast.m_SizeS );
				}

				if( _sizeTable.ContainsKey( "SS" ) == true )
				{
					float.TryParse( _sizeTable["SS"].ToString() , out _ModuleBreast.m_SizeSS );
				}

				m_ModuleBreast.Add( _ModuleBreast.m_ID , _ModuleBreast );
			}
		}
		);
	}

	/// <summary>
	/// Returns the live dictionary itself, so callers see later Init changes and can alter it.
	/// </summary>
	public Dictionary<string ,CSModuleFace> GetFaceAllData()
	{
		return m_ModuleFace;
	}

	public Dictionary<string ,CSModuleSkin> GetSkinAllData()
	{
		return m_ModuleSkin;
	}

	public Dictionary<string ,CSModuleBreast> GetBreastAllData()
	{
		return m_ModuleBreast;
	}

	/// <summary>
	/// A null ID and an unknown ID both return null, each with its own log line; the skin and
	/// breast lookups below follow the same rule.
	/// </summary>
	public CSModuleFace GetFaceDataByID( string ID )
	{
		if( ID == null )
		{
			Debug.Log( "Face 沒填資料" );
			return null;
		}

		if( m_ModuleFace.ContainsKey( ID ) == false )
		{
			Debug.Log( "Face 找不到資料" );
			return null;
		}

		return m_ModuleFace[ID];
	}

	public CSModuleSkin GetSkinDataByID( string ID )
	{
		if( ID == null )
		{
			Debug.Log( "Skin 沒填資料" );
			return null;
		}

		if( m_ModuleSkin.ContainsKey( ID ) == false )
		{
			Debug.Log( "Skin 找不到資料" );
			return null;
		}

		return m_ModuleSkin[ID];
	}

	public CSModuleBreast GetBreastDataByID( string ID )
	{
		if( ID == null )
		{
			Debug.Log( "Breast 沒填資料" );
			return null;
		}

		if( m_ModuleBreast.ContainsKey( ID ) == false )
		{
			Debug.Log( "Breast 找不到資料" );
			return null;
		}

		return m_ModuleBreast[ID];
	}
}
