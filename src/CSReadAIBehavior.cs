/*
 * Loads per-ID AI behaviour settings from the "AIBehavior" text data into a dictionary and serves
 * lookups from it. The component is reached through s_instance. Init must run before GetAllData or
 * GetDataByID, because the dictionary is created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSReadAIBehavior : MonoBehaviour
{
	static CSReadAIBehavior _instance;
	public static CSReadAIBehavior s_instance
	{
		get
		{
			if( _instance == null )
			{
				// Reuses a scene instance first; a new GameObject is made to hold one only if none
				// exists.
				_instance = GameObject.FindObjectOfType( typeof ( CSReadAIBehavior ) ) as CSReadAIBehavior;
				if( _instance == null )
				{
					GameObject _gameObject = new GameObject( "_CSReadAIBehavior" );
					_instance = _gameObject.AddComponent<CSReadAIBehavior>();
				}
			}
			return _instance;
		}
	}

	Dictionary<string ,CSAI > m_AIData ;

	public void Init()
	{
		// A fresh dictionary on each call, so a second Init rebuilds the data rather than adding
		// to it. Add still throws on an ID repeated within one load.
		m_AIData = new Dictionary<string ,CSAI >();

		string _DataPath = CSDatabase.instance.LoadTextData( "AIBehavior" , "UrlFile" , true );
		CSDatabase.instance.ParseTextData( _DataPath , ( string[] _DataArray ) => 
		{
			CSAI _Data = new CSAI();

			_Data.m_ID = _DataArray[0];
			_Data.m_Type = _DataArray[1];
			_Data.m_Frequency_Idle = float.Parse( _DataArray[2] );

			CSRandomRange _range = new CSRandomRange();

			// Column 3 holds "max,min" in that order; "5,2" gives m_Max 5 and m_Min 2.
			string[]_rangeDataArray = _DataArray[3].Split(',');
			_range.m_Max = int.Parse( _rangeDataArray[0] );
			_range.m_Min = int.Parse( _rangeDataArray[1] );

			_Data.m_Continued_Defense = _range;

			for( int i = 0 ; i < 3 ; i++ )
			{
				CSCombinationCommand _combination = new CSCombinationCommand();

				// For i = 0, 1, 2 the probability comes from columns 7, 8, 9 and the three
				// comma-separated values from columns 4, 5, 6. m_Combination and m_Boxing must
				// already hold three slots.
				_combination.m_Probability = int.Parse( _DataArray[1 + 6 + i] );

				string[] _BoxingDataArray = _DataArray[1 + 3 + i].Split(',');
				for( int j = 0 ; j < 3 ;j++ )
				{
					_combination.m_Boxing[j] = int.Parse( _BoxingDataArray[j] );
				}

				_Data.m_Combination[i] = _combination;
			}

			_Data.m_Probability_Normal.Attack = int.Parse( _DataArray[10] );
			_Data.m_Probability_Normal.Dodge = int.Parse( _DataArray[11] );
			_Data.m_Probability_Normal.Defense = int.Parse( _DataArray[12] );

			_Data.m_Probability_Passive.Attack = int.Parse( _DataArray[13] );
			_Data.m_Probability_Passive.Dodge = int.Parse( _DataArray[14] );
			_Data.m_Probability_Passive.Defense = int.Parse( _DataArray[15] );

            _Data.m_Frequency_Detect =  float.Parse(_DataArray[16]);

			m_AIData.Add( _Data.m_ID , _Data );
		}
		);
	}

	public Dictionary<string ,CSAI > GetAllData()
	{
		return m_AIData;
	}

	public CSAI GetDataByID( string ID )
	{
		if( m_AIData.ContainsKey( ID ) == false )
		{
			return null;
		}

		return m_AIData[ID];
	}
}
