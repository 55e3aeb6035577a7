/*
 * Interprets compiled event scripts. SetEventer copies one named eventer out of a binary event
 * file into a free slot. PlayAll steps every active slot, and Play reads signed 2-byte big-endian
 * opcodes from the slot and sends each, by numeric range, to a handler: flow control, audio, talk,
 * data loading, selection, UI messages, fades, camera, characters, map effects, party, battle or
 * save data. A handler result of false lets Play read the next opcode at once, while true ends
 * that slot's turn; waiting opcodes rewind the read position so the same opcode runs again on the
 * next turn. All operand readers act on the slot last stored in m_playingNumber, event flags are
 * bits in m_ef, and open files are shared between slots through a per-file bitmask of users.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.AddressableAssets;

/// <summary>
/// Singleton MonoBehaviour; Awake loads its settings asset before Initialize, because every
/// per-slot array is sized from that asset's EventMaxNumber rather than from the constants declared
/// below.
/// </summary>
public class EventManager : SingletonMonoBehaviour<EventManager>
{
	/// <summary>
	/// Event flag numbers of the battle tutorials (for CheckFlag and ms_EV_EF_ON): set once each has been shown.
	/// </summary>
	public enum eEV_FR_OPEN
	{
		/// <summary>
		/// Both values fall in m_ef[0]: 30 is bit 30 and 31 is bit 31, the sign bit of that int,
		/// which CheckFlag still tests with a nonzero check.
		/// </summary>
		戦闘 = 30,
		outorg_quest_tutorial_f = 31,
	}

	/// <summary>
	/// Settings asset read in Awake; EventMaxNumber sizes all per-slot arrays and
	/// m_util_slowDonwCurve eases camera moves for opcode 1106.
	/// </summary>
	private EventManagerObject SelfData;

	/// <summary>
	/// Cache written by GetPlayingCount; it holds the number of active slots from that method's
	/// last call.
	/// </summary>
	private int m_nowActivePos;

	/// <summary>
	/// Slot of the running sub-event, or a marker. Initialize sets -2, which lets opcode 8 start a
	/// sub-event; -1, set by DeleteAllEventer, by the sub-event finishing or by a failed start,
	/// makes opcode 8 read and drop its operands instead.
	/// </summary>
	private int m_nowSubEvent;

	/// <summary>
	/// Scratch table of block numbers filled by ms_EV_CHECK_NUMBER and dropped again before that
	/// method returns.
	/// </summary>
	private byte[] m_jumpAdress;

	/// <summary>
	/// Choice index used by ms_EV_CHECK_NUMBER to pick from its table; SetJumpNumber or opcode 701
	/// sets it.
	/// </summary>
	private int m_jumpNumber;

	/// <summary>
	/// File and eventer name per slot; IsPlayingEventer matches on both, and StartSetEventer reuses
	/// the file name when a script passes an empty one.
	/// </summary>
	private string[] m_evFileName;

	private string[] m_evEventName;

	/// <summary>
	/// Play runs a slot only when it is active and not paused.
	/// </summary>
	private bool[] m_isEventActive;

	private bool[] m_isEventPause;

	/// <summary>
	/// Block count and block starts per slot, as offsets into that slot's m_eventerData; jumps and
	/// block calls set the read position straight from these values.
	/// </summary>
	private int[] m_blockNumber;

	private int[][] m_blockAdress;

	/// <summary>
	/// Bytecode of one eventer copied out of its file; ReadEvent and ReadBuffer walk it from
	/// m_readPosition.
	/// </summary>
	private byte[][] m_eventerData;

	private int[] m_readPosition;

	/// <summary>
	/// Return positions pushed by opcode 3, 16 entries per slot; m_subBlockDeep holds the stack
	/// height.
	/// </summary>
	private int[][] m_backupAddressFromSubEvent;

	private int[] m_subBlockDeep;

	/// <summary>
	/// Frames left for opcode 9; zero means no frame wait is in progress.
	/// </summary>
	private int[] m_waitFrameTimer;

	/// <summary>
	/// Seconds to wait for opcode 10; -1 means idle. The next array keeps the Time.time at which
	/// the wait was armed.
	/// </summary>
	private float[] m_waitTimeTimer;

	private float[] m_waitTimeTimerTemp;

	/// <summary>
	/// Slot that Play is running; ReadEvent, ReadBuffer, ReverseNowEvent and every opcode handler
	/// act on this slot.
	/// </summary>
	private int m_playingNumber;

	/// <summary>
	/// Last name decoded by GetEventerName(byte[], int), handed back through this field rather than
	/// a return value.
	/// </summary>
	private string m_checkEventerName;

	private int m_prevEventNumber;

	private string m_readEventStringBuf;

	/// <summary>
	/// Text table loaded by SetEventStringData per slot; ReadEventString looks strings up by a
	/// 1-based index.
	/// </summary>
	private string[][] m_eventStringData;

	/// <summary>
	/// Slot that last queued a message in Talk_Entry; PlayAll skips that slot while the message
	/// window is active.
	/// </summary>
	public int MessagePlayEventer { get; set; }

	/// <summary>
	/// Event flags, one bit each: flag n lives in m_ef[n &gt;&gt; 5] at bit n &amp; 31, so 30 ints
	/// hold flags 0 to 959.
	/// </summary>
	[NonSerialized]
	public int[] m_ef = new int[30];

	/// <summary>
	/// Small state vector indexed by the T_ constants: PlayEventAll writes the current and previous
	/// played counts into entries 3 and 4, and UpdateNextID shifts entries 0 and 1.
	/// </summary>
	private int[] m_t = new int[5];

	/// <summary>
	/// Table of event files held in memory, 62 entries; a null or empty name marks a free entry.
	/// </summary>
	private string[] m_openFileName = new string[62];

	private byte[][] m_openFileData = new byte[62][];

	/// <summary>
	/// Per-file bitmask of users: bit n means eventer slot n opened the file, bit 31 is the mark
	/// set by the public OpenEventFile overloads. DeleteEventer releases the file when the mask
	/// reaches zero.
	/// </summary>
	private int[] m_openFileUse = new int[62];

	/// <summary>
	/// Cleared by opcodes 1201 and 1208 and set again by 1200, by the fade callback of 1214 and by
	/// 1216; while false, CheckInputStop reports input blocked.
	/// </summary>
	private bool m_chara_inputEnable = true;

	/// <summary>
	/// Kinds that opcode 3101 passes to Battle_SetData in exInt[2]; the switch there uses the same
	/// numbers as literals.
	/// </summary>
	private const int BTL_DATA_KIND_HP = 0;

	private const int BTL_DATA_KIND_SP = 1;

	private const int BTL_DATA_KIND_ATTACK = 2;

	private const int BTL_DATA_KIND_GUARD = 3;

	private const int BTL_DATA_KIND_SPEED = 4;

	private const int BTL_DATA_KIND_SPLIT = 5;

	private const int BTL_DATA_KIND_AVOID = 6;

	private const int BTL_DATA_KIND_CRITICAL = 7;

	private const int BTL_DATA_KIND_CRITICAL_DAMAGE = 8;

	private const int BTL_DATA_KIND_STAMINA = 9;

	private const int BTL_DATA_KIND_HP_RATE = 10;

	private const int BTL_DATA_KIND_HP_MAX = 11;

	private const int BTL_DATA_KIND_ELEMENT_CHANGE = 12;

	/// <summary>
	/// Kinds 50 to 54 act on the target's action or state rather than a status value; for kind 50
	/// the mode operand carries one of the action kinds below.
	/// </summary>
	private const int BTL_DATA_ACTION = 50;

	public const int BTL_DATA_ACTION_KIND_ATTACK = 0;

	public const int BTL_DATA_ACTION_KIND_GUARD = 1;

	public const int BTL_DATA_ACTION_KIND_SKILL = 2;

	/// <summary>
	/// Kinds 100 to 102 fix the target of action slot 0, 1 or 2, the kind minus 100.
	/// </summary>
	private const int BTL_DATA_ACTION_TARGET_MAIN = 100;

	private const int BTL_DATA_ACTION_TARGET_SUB_1 = 101;

	private const int BTL_DATA_ACTION_TARGET_SUB_2 = 102;

	private const int BTL_DATA_REVIVAL = 51;

	private const int BTL_DATA_SUMMON = 52;

	private const int BTL_DATA_EFFECT = 53;

	private const int BTL_DATA_REACTION = 54;

	/// <summary>
	/// Scratch operands shared by all opcode handlers. Battle_SetData reads exInt[2] to exInt[4] as
	/// opcode 3101 left them, and opcodes 2220 and 2221 pass a result between turns in exBool[9];
	/// any later handler may overwrite these entries.
	/// </summary>
	private int[] exInt = new int[10];

	private float[] exFloat = new float[10];

	private string[] exStr = new string[10];

	private bool[] exBool = new bool[10];

	/// <summary>
	/// Map-effect control slot chosen by opcode 3106 and polled by opcode 3107 on later turns.
	/// </summary>
	private int m_evt_btl_enc_temp_1;

	/// <summary>
	/// True from opcode 1208 until the fade-out started by 1214 finishes, or until 1216; while
	/// true, Talk_RequestMapUISetActive does nothing.
	/// </summary>
	private bool m_chara_event_now_proc;

	/// <summary>
	/// Each of these four is set when opcode 1208, 1210, 1212 or 1214 starts its fade and cleared
	/// in that fade's callback; opcodes 1209, 1211, 1213 and 1215 hold the script until the
	/// matching flag clears.
	/// </summary>
	private bool m_chara_eventInit;

	private bool m_chara_eventStart;

	private bool m_chara_eventAfter;

	private bool m_chara_eventEnd;

	/// <summary>
	/// The per-slot arrays are sized from SelfData.EventMaxNumber, not from this constant.
	/// </summary>
	public const int EVENT_MAX_COUNT = 30;

	/// <summary>
	/// Size of the three open-file arrays.
	/// </summary>
	public const int OPEN_EVENT_MAX_COUNT = 62;

	public const int EF_LENGTH = 30;

	/// <summary>
	/// Indexes into m_t: current, next and previous ID, then the current and previous played
	/// counts.
	/// </summary>
	public const int T_EVENT_ID = 0;

	public const int T_NEXT_ID = 1;

	public const int T_PREV_ID = 2;

	public const int T_PLAYING_EV_COUNT = 3;

	public const int T_PREV_EV_COUNT = 4;

	public const int T_LENGTH = 5;

	public const int EX_LENGTH = 10;

	/// <summary>
	/// Set by every opcode in the 3000 range; opcode 1214 clears it and reapplies the player
	/// animation setup once.
	/// </summary>
	private bool m_party_changed;

	/// <summary>
	/// Number of control slots in the three m_map_eff arrays below.
	/// </summary>
	private const int MAP_EFF_LENGTH = 30;

	/// <summary>
	/// State of the asynchronous prefab load used by opcodes 2203 to 2205: not started, started
	/// with m_map_eff_obj still null, or created.
	/// </summary>
	private bool m_map_eff_created;

	private bool m_map_eff_create_start;

	private GameObject m_map_eff_obj;

	/// <summary>
	/// Per control slot: the index returned by SS6_EffectManager.Create, the effect table id and
	/// the kind passed with it; -1 in the index array marks a free slot.
	/// </summary>
	private int[] m_map_eff_indexs = new int[30];

	private int[] m_map_eff_ids = new int[30];

	private int[] m_map_eff_kinds = new int[30];

	/// <summary>
	/// Talk_MainProc enables fast mode only after the advance input has been held longer than this;
	/// the next constant limits fast mode while a message waits.
	/// </summary>
	private const float MES_TOUCH_HOLD_TIME = 0.5f;

	private const float MES_TOUCH_HOLD_END_WAIT_TIME = 0.3f;

	private float m_mes_touch_hold_time;

	private float m_mes_touch_end_wait_time;

	/// <summary>
	/// Values for the _type argument of EnglishLineFeedConverter_2; that method tests only for 1,
	/// which keeps the text free of page splitting.
	/// </summary>
	private const int ENGLISH_MES_CONV_TYPE_0 = 0;

	private const int ENGLISH_MES_CONV_TYPE_1 = 1;

	private const int ENGLISH_MES_CONV_TYPE_2 = 2;

	private const int ENGLISH_MES_CONV_TYPE_3 = 3;

	/// <summary>
	/// Opcodes 3500 to 3504 on save data. The result follows Play's rule: false reads the next
	/// opcode in the same turn, true ends this slot's turn.
	/// </summary>
	private bool Data_EventProc(int _evt)
	{
		bool result = true;
		switch (_evt)
		{
		// Operands: a 4-byte gold amount, then a 1-byte block number. With enough gold the jump
		// runs and its false keeps the script going at the block; otherwise result stays true and
		// the turn ends.
		case 3500:
		{
			exInt[0] = ReadEvent(4);
			exInt[1] = (byte)ReadEvent(1);
			int needGold = exInt[0];
			int jumpBlock = exInt[1];
			if (SingletonMonoBehaviour<SaveDataManager>.Instance.User_GetGold() >= needGold)
			{
				result = ms_EV_JUMP(jumpBlock, 0);
			}
			break;
		}
		case 3501:
			result = false;
			// Subtracts a 4-byte amount by adding its negation.
			SingletonMonoBehaviour<SaveDataManager>.Instance.User_AddGold(-ReadEvent(4));
			break;
		case 3502:
		{
			result = false;
			// Item numbers in the script are offset by 300: a stored 305 becomes index 5.
			int itemIndex = ReadEvent(2) - 300;
			int itemCount = ReadEvent(2);
			SingletonMonoBehaviour<SaveDataManager>.Instance.Item_NewAdd(4, itemIndex, itemCount, false);
			break;
		}
		case 3503:
		{
			result = false;
			SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
			int charaIndex = ReadEvent(2);
			// Writes the first column for the character and caps it at 99.
			saveData.m_chara_sh[charaIndex, 0] = (short)ReadEvent(2);
			if (saveData.m_chara_sh[charaIndex, 0] > 99)
			{
				saveData.m_chara_sh[charaIndex, 0] = 99;
			}
			break;
		}
		case 3504:
		{
			result = false;
			SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
			int charaIndex = ReadEvent(2);
			// Same cap after adding: a current 95 plus 10 gives 105, stored as 99.
			saveData.m_chara_sh[charaIndex, 0] += (short)ReadEvent(2);
			if (saveData.m_chara_sh[charaIndex, 0] > 99)
			{
				saveData.m_chara_sh[charaIndex, 0] = 99;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// CheckInstance runs first; the settings asset must be loaded before Initialize, which reads
	/// EventMaxNumber for every array.
	/// </summary>
	private void Awake()
	{
		CheckInstance();
		ScriptableObjectList scriptableObjectList = Util.GetScriptableObjectList();
		SelfData = scriptableObjectList.GetData<EventManagerObject>();
		Initialize();
	}

	private void Initialize()
	{
		m_nowActivePos = 0;
		m_nowSubEvent = -2;
		m_jumpNumber = 0;
		m_evFileName = new string[SelfData.EventMaxNumber];
		m_evEventName = new string[SelfData.EventMaxNumber];
		m_isEventActive = new bool[SelfData.EventMaxNumber];
		m_isEventPause = new bool[SelfData.EventMaxNumber];
		m_blockNumber = new int[SelfData.EventMaxNumber];
		m_blockAdress = new int[SelfData.EventMaxNumber][];
		m_eventerData = new byte[SelfData.EventMaxNumber][];
		m_readPosition = new int[SelfData.EventMaxNumber];
		m_backupAddressFromSubEvent = new int[SelfData.EventMaxNumber][];
		// Each slot gets a 16-entry stack of return positions for nested block calls.
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			m_backupAddressFromSubEvent[i] = new int[16];
		}
		m_subBlockDeep = new int[SelfData.EventMaxNumber];
		m_waitFrameTimer = new int[SelfData.EventMaxNumber];
		m_waitTimeTimer = new float[SelfData.EventMaxNumber];
		for (int j = 0; j < SelfData.EventMaxNumber; j++)
		{
			// -1 marks the time wait as idle; ms_EV_WAIT_TIME counts only while the value is above
			// zero.
			m_waitTimeTimer[j] = -1f;
		}
		m_waitTimeTimerTemp = new float[SelfData.EventMaxNumber];
		m_checkEventerName = string.Empty;
		m_eventStringData = new string[SelfData.EventMaxNumber][];
		Talk_Initialize();
		Map_Effect_Initialize();
	}

	/// <summary>
	/// Flag 0 always passes. A positive number passes when its bit is set; a negative number tests
	/// the bit of its absolute value and passes when it is clear. Example: 40 tests m_ef[1] bit 8,
	/// and -40 passes when that bit is clear. C# masks an int shift count to its low 5 bits, so 1
	/// &lt;&lt; _num equals 1 &lt;&lt; (_num &amp; 31).
	/// </summary>
	public bool CheckFlag(int _num)
	{
		if (_num == 0)
		{
			return true;
		}
		if (_num > 0)
		{
			if ((m_ef[_num >> 5] & (1 << _num)) != 0)
			{
				return true;
			}
			return false;
		}
		_num *= -1;
		if ((m_ef[_num >> 5] & (1 << _num)) != 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when the last PlayEventAll ran at least one slot.
	/// </summary>
	public bool CheckNowEventPlaying()
	{
		return m_t[3] > 0;
	}

	/// <summary>
	/// Keeps the previous count in m_t[4] before storing the new one in m_t[3].
	/// </summary>
	public void PlayEventAll()
	{
		m_t[4] = m_t[3];
		m_t[3] = PlayAll();
	}

	/// <summary>
	/// Reads a signed 16-bit operand and divides it by 10 to the power _count; with _count 2 a
	/// stored 150 gives 1.5 and 0xFFCE (-50) gives -0.5.
	/// </summary>
	public float GetReadEventFloatToShort(int _count)
	{
		float divisor = 1f;
		for (; _count > 0; _count--)
		{
			divisor *= 10f;
		}
		return (short)ReadEvent(2) / divisor;
	}

	/// <summary>
	/// Same scaling on a 4-byte operand, which ReadEvent assembles into a full int.
	/// </summary>
	public float GetReadEventFloatToInt(int _count)
	{
		float divisor = 1f;
		for (; _count > 0; _count--)
		{
			divisor *= 10f;
		}
		return ReadEvent(4) / divisor;
	}

	/// <summary>
	/// Only a byte of exactly 1 reads as true.
	/// </summary>
	public bool GetReadEventBool()
	{
		return (((byte)ReadEvent(1) != 1) ? false : true);
	}

	/// <summary>
	/// Moves the current slot's read position back; a handler that must repeat passes 2 to land on
	/// its own opcode, or more to also cover operands it has read.
	/// </summary>
	public void ReverseNowEvent(int _reverse_count)
	{
		m_readPosition[m_playingNumber] -= _reverse_count;
	}

	/// <summary>
	/// Loads the file through BelraLor_System's resource buffer; both public overloads mark the use
	/// with bit 31 instead of a slot bit.
	/// </summary>
	public int OpenEventFile(string _fileName)
	{
		byte[] loadResourceBuffer = SingletonMonoBehaviour<BelraLor_System>.Instance.GetLoadResourceBuffer(_fileName);
		return OpenEventFile(_fileName, loadResourceBuffer);
	}

	public int OpenEventFile(string _fileName, byte[] _buffer)
	{
		return OpenEventFile(_fileName, _buffer, 31);
	}

	/// <summary>
	/// Claims the first free file entry and returns its index; returns -1 for an empty name or when
	/// all 62 entries hold files. It does not look for an existing entry with the same name.
	/// </summary>
	private int OpenEventFile(string _fileName, byte[] _buffer, int _eventNumber)
	{
		if (string.IsNullOrEmpty(_fileName))
		{
			return -1;
		}
		for (int i = 0; i < OPEN_EVENT_MAX_COUNT; i++)
		{
			if (m_openFileName[i] == null || m_openFileName[i].Equals(string.Empty))
			{
				m_openFileName[i] = _fileName;
				m_openFileData[i] = _buffer;
				m_openFileUse[i] |= 1 << _eventNumber;
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Frees only the first entry whose name matches; nothing happens when none matches.
	/// </summary>
	public void ReleaseEventFile(string _fileName)
	{
		for (int i = 0; i < OPEN_EVENT_MAX_COUNT; i++)
		{
			if (m_openFileName[i] != null && m_openFileName[i].Equals(_fileName))
			{
				ReleaseEventFile(i);
				break;
			}
		}
	}

	/// <summary>
	/// Clears the entry without looking at its users; DeleteEventer calls it once the use mask is
	/// zero.
	/// </summary>
	public void ReleaseEventFile(int _fileNumber)
	{
		m_openFileName[_fileNumber] = null;
		m_openFileData[_fileNumber] = null;
		m_openFileUse[_fileNumber] = 0;
	}

	/// <summary>
	/// Finds the open entry for a file name; if there is none and _doMake is set, it loads the file
	/// and opens it with _eventNumber's bit. Only a newly opened file gets that bit; an entry that
	/// is already open is returned unchanged.
	/// </summary>
	private int GetEventFileData(string _fileName, int _eventNumber, bool _doMake)
	{
		for (int i = 0; i < OPEN_EVENT_MAX_COUNT; i++)
		{
			if (m_openFileName[i] != null && m_openFileName[i].Equals(_fileName))
			{
				return i;
			}
		}
		if (!_doMake)
		{
			return -1;
		}
		byte[] loadResourceBuffer = SingletonMonoBehaviour<BelraLor_System>.Instance.GetLoadResourceBuffer(_fileName);
		return OpenEventFile(_fileName, loadResourceBuffer, _eventNumber);
	}

	/// <summary>
	/// Matches both file and eventer names, and only against active slots.
	/// </summary>
	public bool IsPlayingEventer(string _fileName, string _eventerName)
	{
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			if (m_isEventActive[i] && m_evFileName[i].Equals(_fileName) && m_evEventName[i].Equals(_eventerName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Binds an eventer to the lowest inactive slot and returns that slot, or -1 when every slot is
	/// active or any step throws. File layout read here: a 1-byte eventer count, the names each
	/// ended by byte 10, then a 6-byte entry per eventer with a 4-byte offset and a 2-byte size. At
	/// the offset come a 2-byte block count, 2 bytes per block start, then the bytecode.
	/// </summary>
	public int SetEventer(string _fileName, string _eventerName)
	{
		try
		{
			int evtNumber = 0;
			while (evtNumber < SelfData.EventMaxNumber)
			{
				if (!m_isEventActive[evtNumber])
				{
					int eventFileData = GetEventFileData(_fileName, evtNumber, true);
					byte[] fileData = m_openFileData[eventFileData];
					m_evFileName[evtNumber] = _fileName;
					m_evEventName[evtNumber] = _eventerName;
					int[] header = new int[5];
					int pos = 0;
					// pos++ passes 0 and leaves pos at 1, just past the count byte.
					int eventerCount = (byte)Util.ConnectRead(fileData, pos++, 1);
					int eventerIndex = -1;
					// Every name is scanned, so pos ends after the whole name list; if several
					// names match, the last one wins.
					for (int i = 0; i < eventerCount; i++)
					{
						pos = GetEventerName(fileData, pos);
						if (_eventerName.Equals(m_checkEventerName))
						{
							eventerIndex = i;
						}
					}
					// Steps to this eventer's 6-byte entry in the table that follows the names.
					pos += 6 * eventerIndex;
					header[1] = Util.ConnectRead(fileData, pos, 4);
					pos += 4;
					header[2] = Util.ConnectRead(fileData, pos, 2) & 0xFFFF;
					pos += 2;
					// header[0] stays 0, so this returns pos to the start of the entry table, and
					// the next line moves it to the entry's offset minus one. Example: table at
					// 20, eventer 2: the entry is read at 32 to 37, pos 38 drops back to 20, then
					// becomes 19 plus the offset.
					pos += 6 * header[0] - 6 * eventerIndex - 6;
					pos += header[1] - (1 + header[0] * 6);
					m_blockNumber[evtNumber] = Util.ConnectRead(fileData, pos, 2);
					pos += 2;
					m_blockAdress[evtNumber] = null;
					m_blockAdress[evtNumber] = new int[m_blockNumber[evtNumber]];
					for (int i = 0; i < m_blockNumber[evtNumber]; i++)
					{
						// Block starts are signed 16-bit offsets into the copied bytecode, not
						// into the file.
						m_blockAdress[evtNumber][i] = (short)Util.ConnectRead(fileData, pos, 2);
						pos += 2;
					}
					m_eventerData[evtNumber] = null;
					// The entry size also covers the block header, so the bytecode length is size
					// - 2 - 2 * blocks; size 100 with 5 blocks copies 88 bytes.
					m_eventerData[evtNumber] = new byte[header[2] - (2 + 2 * m_blockNumber[evtNumber])];
					Array.Copy(fileData, pos, m_eventerData[evtNumber], 0, header[2] - (2 + 2 * m_blockNumber[evtNumber]));
					// A new eventer starts at offset 0, unpaused and with an empty call stack.
					m_readPosition[evtNumber] = 0;
					m_isEventActive[evtNumber] = true;
					m_isEventPause[evtNumber] = false;
					m_subBlockDeep[evtNumber] = 0;
					// Strings load per slot, so two slots bound to one file each keep their own
					// table.
					SetEventStringData(evtNumber, _fileName);
					break;
				}
				evtNumber++;
			}
			// evtNumber reaches the maximum only when the loop found no inactive slot.
			if (evtNumber == SelfData.EventMaxNumber)
			{
				return -1;
			}
			return evtNumber;
		}
		catch
		{
			return -1;
		}
	}

	/// <summary>
	/// Loads the text table paired with an event file: the resource name is "ev_str_", the file
	/// name and the language's event suffix. After 11 header bytes comes a 4-byte count, then each
	/// string as a 2-byte length followed by that many bytes, of which the last is not decoded.
	/// </summary>
	private void SetEventStringData(int _index, string _fileName)
	{
		int pos = 11;
		BelraLor_System instance = SingletonMonoBehaviour<BelraLor_System>.Instance;
		eLocaleLanguage now_language = SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language;
		byte[] loadResourceBuffer = instance.GetLoadResourceBuffer("ev_str_" + _fileName + now_language.GetEventName());
		int count = Util.ConnectRead(loadResourceBuffer, pos, 4);
		pos += 4;
		m_eventStringData[_index] = new string[count];
		bool isEnglish = now_language == eLocaleLanguage.EN;
		try
		{
			int i = 0;
			for (i = 0; i < count; i++)
			{
				int length = Util.ConnectRead(loadResourceBuffer, pos, 2);
				pos += 2;
				try
				{
					// A length of 0 or 1 stores an empty string; pos still advances by the length
					// afterwards.
					if (length <= 1)
					{
						m_eventStringData[_index][i] = string.Empty;
					}
					else
					{
						// Decodes length - 1 bytes as UTF-8: a length of 6 decodes 5 bytes and
						// then skips all 6.
						m_eventStringData[_index][i] = System.Text.Encoding.UTF8.GetString(loadResourceBuffer, pos, length - 1);
						if (isEnglish)
						{
							// For English, one non-ASCII code point is replaced by a plain comma
							// in each string.
							m_eventStringData[_index][i] = m_eventStringData[_index][i].Replace("\u3001", ",");
						}
					}
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.Log(ex);
					// A string that fails to decode becomes "-" and the loop carries on with the
					// next length.
					m_eventStringData[_index][i] = "-";
				}
				pos += length;
			}
		}
		catch (Exception ex2)
		{
			// An error while reading a length stops the table there; entries after it stay null.
			UnityEngine.Debug.Log(ex2);
		}
	}

	/// <summary>
	/// Reads a name ended by byte 10 starting at _pos and returns the position just past that byte,
	/// storing the name in m_checkEventerName. Example: bytes 'a', 'b', 10 at offset 5 give length
	/// 2 and return 8. If the scan runs off the buffer, the field keeps its old value and the
	/// position reached is returned.
	/// </summary>
	private int GetEventerName(byte[] _buffer, int _pos)
	{
		int pos = 0;
		int length = 0;
		try
		{
			pos = _pos;
			while (Mathf.Abs(_buffer[pos++] & 0xFF) != 10)
			{
			}
			length = pos - _pos - 1;
			m_checkEventerName = Util.ByteConvertStringToShiftJIS(_buffer, _pos, length);
			byte[] nameBytes = new byte[length];
			Array.Copy(_buffer, _pos, nameBytes, 0, length);
			// This second decode replaces the first one, so the stored name comes from
			// Util.EncodingByteToString.
			m_checkEventerName = Util.EncodingByteToString(nameBytes);
		}
		catch
		{
		}
		return pos;
	}

	/// <summary>
	/// Sets the sub-event marker to -1 before freeing slots, so a later opcode 8 drops its operands
	/// instead of starting a sub-event.
	/// </summary>
	public void DeleteAllEventer()
	{
		m_nowSubEvent = -1;
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			DeleteEventer(i);
		}
	}

	/// <summary>
	/// Frees a slot and drops its claim on the file; the file entry is released once no bit is left
	/// in its use mask.
	/// </summary>
	public void DeleteEventer(int _evtNumber)
	{
		m_blockNumber[_evtNumber] = 0;
		m_blockAdress[_evtNumber] = null;
		m_eventerData[_evtNumber] = null;
		m_isEventActive[_evtNumber] = false;
		m_eventStringData[_evtNumber] = null;
		int eventFileData = GetEventFileData(m_evFileName[_evtNumber], _evtNumber, false);
		if (eventFileData < 0)
		{
			return;
		}
		// int.MaxValue has bit 31 clear, so this mask clears the slot's bit and bit 31 together: a
		// bit 31 set by a public OpenEventFile does not survive the first DeleteEventer on that
		// file.
		m_openFileUse[eventFileData] &= int.MaxValue ^ (1 << _evtNumber);
		if (m_openFileUse[eventFileData] == 0)
		{
			ReleaseEventFile(eventFileData);
		}
	}

	public string GetFileName(int _index)
	{
		return m_evFileName[_index];
	}

	public string GetEventerName(int _index)
	{
		return m_evEventName[_index];
	}

	/// <summary>
	/// Reads _readByte bytes big-endian from the current slot and advances past them: 0x01 0x2C
	/// gives 300. Two bytes come back unsigned (0xFFFF is 65535), so callers cast to short for
	/// negative values; that is how -1 works as a list terminator.
	/// </summary>
	public int ReadEvent(int _readByte)
	{
		int value = 0;
		for (int i = 0; i < _readByte; i++)
		{
			value <<= 8;
			value |= m_eventerData[m_playingNumber][m_readPosition[m_playingNumber] + i] & 0xFF;
		}
		m_readPosition[m_playingNumber] += _readByte;
		return value;
	}

	public void ReadBuffer(byte[] _dst, int _pos, int _length)
	{
		Array.Copy(m_eventerData[m_playingNumber], m_readPosition[m_playingNumber], _dst, _pos, _length);
		m_readPosition[m_playingNumber] += _length;
	}

	/// <summary>
	/// The 2-byte operand is a 1-based index into the slot's text table: 1 selects the first
	/// string.
	/// </summary>
	public string ReadEventString()
	{
		m_readEventStringBuf = m_eventStringData[m_playingNumber][ReadEvent(2) - 1];
		return m_readEventStringBuf;
	}

	/// <summary>
	/// Reads a string index without resolving it, so a handler can read other operands first and
	/// resolve it later with ReadEventString_2.
	/// </summary>
	public int GetEventStringLength()
	{
		return ReadEvent(2);
	}

	public string ReadEventString_2(int _length)
	{
		m_readEventStringBuf = m_eventStringData[m_playingNumber][_length - 1];
		return m_readEventStringBuf;
	}

	public int PlayAll()
	{
		return PlayAll(0);
	}

	/// <summary>
	/// _stop_number is a bitmask of slots to skip; while a message is active the bit of
	/// MessagePlayEventer is added, so the eventer that showed the message waits until it closes.
	/// Slots run in ascending order, so an eventer started in a higher slot during this pass also
	/// runs in it. Returns how many slots were played.
	/// </summary>
	public int PlayAll(int _stop_number)
	{
		int count = 0;
		int stopBase = _stop_number;
		bool messageActive = SingletonMonoBehaviour<MessageManager>.Instance.CheckActive();
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			_stop_number = stopBase;
			if (messageActive)
			{
				_stop_number |= 1 << MessagePlayEventer;
			}
			if (m_isEventActive[i] && (_stop_number & (1 << i)) == 0)
			{
				Play(i);
				count++;
			}
		}
		return count;
	}

	public int GetPlayingCount()
	{
		m_nowActivePos = 0;
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			if (m_isEventActive[i])
			{
				m_nowActivePos++;
			}
		}
		return m_nowActivePos;
	}

	/// <summary>
	/// Adds the names of every eventer in a file to _nameList without binding any of them. The
	/// lowest inactive slot only decides which use bit a newly opened file gets; with all slots
	/// active the list is left untouched.
	/// </summary>
	public void CreateEventNameList(string _fileName, List<string> _nameList)
	{
		for (int i = 0; i < SelfData.EventMaxNumber; i++)
		{
			if (!m_isEventActive[i])
			{
				int eventFileData = GetEventFileData(_fileName, i, true);
				byte[] fileData = m_openFileData[eventFileData];
				int pos = 0;
				int eventerCount = (byte)Util.ConnectRead(fileData, pos++, 1);
				for (int j = 0; j < eventerCount; j++)
				{
					pos = GetEventerName(fileData, pos);
					_nameList.Add(m_checkEventerName);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The current ID becomes the previous one and the next ID becomes current; entry 1 itself
	/// keeps its value.
	/// </summary>
	public void UpdateNextID()
	{
		m_t[2] = m_t[0];
		m_t[0] = m_t[1];
	}

	public bool GameEvent(int _nowEvent)
	{
		return false;
	}

	public void EntryMessage(string _title, string _mes)
	{
	}

	/// <summary>
	/// ConditionalAttribute drops each call, including the evaluation of its argument, unless
	/// BUILD_TYPE_DEBUG is defined where the call is made.
	/// </summary>
	[System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
	private void Log(object _message)
	{
		Debug.Log(_message);
	}

	/// <summary>
	/// Opcodes 3100 to 3109 for battles. result starts true, so most of them end the slot's turn;
	/// 3101, 3105 and 3108 let the script continue.
	/// </summary>
	private bool Battle_EventProc(int _event)
	{
		bool result = true;
		switch (_event)
		{
		// Looks up the event battle for two operands; on -1 no change is requested and the turn
		// still ends.
		case 3100:
		{
			CacheManager instance = SingletonMonoBehaviour<CacheManager>.Instance;
			exInt[0] = ReadEvent(2);
			exInt[1] = ReadEvent(2);
			instance.m_encountTableIndex = SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_GetEventBattleIndex(exInt[0], exInt[1]);
			if (instance.m_encountTableIndex == -1)
			{
				break;
			}
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.RequestTurnBattleChange();
			}
			break;
		}
		case 3101:
		{
			result = false;
			// Operands: target selector, target id or index (-1 for all), data kind, mode and a
			// 4-byte value; the last three stay in exInt for Battle_SetData. Nothing is applied
			// outside a battle scene, but all operands are read first.
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			exInt[2] = (short)ReadEvent(2);
			exInt[3] = (short)ReadEvent(2);
			exInt[4] = ReadEvent(4);
			BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
			if (!scene)
			{
				break;
			}
			switch (exInt[0])
			{
			// Selector 0 matches a player by self ID and stops at the first match.
			case 0:
			{
				if (exInt[1] != -1)
				{
					int playerCount = scene.GetPlayerCount();
					for (int i = 0; i < playerCount; i++)
					{
						if (exInt[1] == scene.GetPlayerData(i).GetSelfID())
						{
							Battle_SetData(scene, scene.GetPlayerData(i));
							break;
						}
					}
					break;
				}
				int allPlayerCount = scene.GetPlayerCount();
				for (int i = 0; i < allPlayerCount; i++)
				{
					Battle_SetData(scene, scene.GetPlayerData(i));
				}
				break;
			}
			// Selector 1 treats the operand as a player index and applies only when it is below
			// the player count.
			case 1:
				if (exInt[1] != -1)
				{
					int playerCount = scene.GetPlayerCount();
					if (exInt[1] < playerCount)
					{
						Battle_SetData(scene, scene.GetPlayerData(exInt[1]));
					}
					break;
				}
				for (int playerCount = scene.GetPlayerCount(), i = 0; i < playerCount; i++)
				{
					Battle_SetData(scene, scene.GetPlayerData(i));
				}
				break;
			// Selector 2 matches an enemy by encount index; any other selector applies nothing.
			case 2:
				if (exInt[1] != -1)
				{
					int enemyCount = scene.GetEnemyCount();
					for (int i = 0; i < enemyCount; i++)
					{
						if (exInt[1] == scene.GetEnemyData(i).GetEncountIndex())
						{
							Battle_SetData(scene, scene.GetEnemyData(i));
							break;
						}
					}
					break;
				}
				int allEnemyCount = scene.GetEnemyCount();
				for (int i = 0; i < allEnemyCount; i++)
				{
					Battle_SetData(scene, scene.GetEnemyData(i));
				}
				break;
			}
			break;
		}
		case 3102:
		{
			BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
			if ((bool)scene)
			{
				scene.RequestPlayerDead();
			}
			break;
		}
		case 3103:
		{
			BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
			if ((bool)scene)
			{
				scene.RequestEnemyDead();
			}
			break;
		}
		case 3104:
		{
			exInt[0] = ReadEvent(2);
			exStr[0] = ReadEventString();
			exStr[1] = ReadEventString();
			BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
			if ((bool)scene)
			{
				scene.Talk_Entry(exInt[0], exStr[0], exStr[1]);
			}
			break;
		}
		case 3105:
			result = false;
			SingletonMonoBehaviour<CacheManager>.Instance.m_encountTableIndex = SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_GetEventBattleIndex(ReadEvent(2), ReadEvent(2));
			break;
		// Takes a free effect slot, or slot 0 when all 30 are used, creates effect 63 of kind 20
		// at the screen centre from the cached encounter effect and starts it; 3107 then holds the
		// script until it ends.
		case 3106:
		{
			m_evt_btl_enc_temp_1 = Map_Effect_SerachFreeCtrlIndex();
			if (m_evt_btl_enc_temp_1 == -1)
			{
				m_evt_btl_enc_temp_1 = 0;
			}
			Map_Effect_Create(SingletonMonoBehaviour<CacheManager>.Instance.m_encount_eff_obj, 20, m_evt_btl_enc_temp_1, 63, Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f)), false);
			Map_Effect_Play(m_evt_btl_enc_temp_1);
			break;
		}
		// Map_Effect_EndWait is true while the effect plays, so the opcode is read again next
		// turn.
		case 3107:
			if (Map_Effect_EndWait(m_evt_btl_enc_temp_1))
			{
				ReverseNowEvent(2);
			}
			break;
		case 3108:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.RequestTurnBattleChange(true);
			}
			result = false;
			break;
		}
		case 3109:
		{
			// Operand scaled by 1/100: a stored 150 gives 1.5.
			exFloat[0] = GetReadEventFloatToShort(2);
			BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
			if ((bool)scene)
			{
				scene.SetWaitEvent(exFloat[0]);
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Applies exInt[4] (value) to one combatant according to exInt[2] (kind) and exInt[3] (mode),
	/// so opcode 3101 must fill those entries first. For status kinds, mode 0 sets the value by
	/// adding its difference from the current one, and any other mode adds it: attack 40 with value
	/// 55 becomes 55 under mode 0 and 95 under mode 1.
	/// </summary>
	private void Battle_SetData(BattleScene _scene, BattleScene.BaseData _target)
	{
		int mode = exInt[3];
		int value = exInt[4];
		switch (exInt[2])
		{
		case 0:
		case 10:
		{
			int hpMax = _target.Status_GetHPMax();
			if (exInt[2] == 10)
			{
				// Kind 10 reads value as a percentage of max HP: 25 with max 480 gives 120.
				value = (int)(hpMax * value / 100f);
			}
			int prevHp = _target.Status_GetHP();
			if (mode == 0)
			{
				_target.Status_SetHp(value);
			}
			else
			{
				_target.Status_SetHp(prevHp + value);
			}
			// HP is capped at its maximum here but not raised to any minimum.
			if (_target.Status_GetHP() > hpMax)
			{
				_target.Status_SetHp(hpMax);
			}
			int nowHp = _target.Status_GetHP();
			// The bar is redrawn only when HP changed, with all three image values set to the new
			// HP.
			if (prevHp != nowHp)
			{
				if (_target.GetSelfPlayer())
				{
					_scene.PlayerUI_GetController(_target.GetSelfIndex()).Hp_SetNowImage(nowHp, nowHp, nowHp);
				}
				else
				{
					_scene.EnemyUI_GetController(_target.GetSelfIndex()).Hp_SetNowImage(nowHp, nowHp, nowHp);
				}
			}
			break;
		}
		// Kind 11 changes max HP with the same set or add rule.
		case 11:
		{
			int prevHpMax = _target.Status_GetHPMax();
			if (mode == 0)
			{
				_target.Status_AddHPMax(value - _target.Status_GetHPMax());
			}
			else
			{
				_target.Status_AddHPMax(value);
			}
			int hpMax = _target.Status_GetHPMax();
			int hp = _target.Status_GetHP();
			// Lowering max HP below the current HP pulls HP down with it and redraws the bar
			// before the maximum is redrawn.
			if (hp > hpMax)
			{
				_target.Status_SetHp(hpMax);
				if (_target.GetSelfPlayer())
				{
					_scene.PlayerUI_GetController(_target.GetSelfIndex()).Hp_SetNowImage(hpMax, hpMax, hpMax);
				}
				else
				{
					_scene.EnemyUI_GetController(_target.GetSelfIndex()).Hp_SetNowImage(hpMax, hpMax, hpMax);
				}
			}
			if (prevHpMax != hpMax)
			{
				if (_target.GetSelfPlayer())
				{
					_scene.PlayerUI_GetController(_target.GetSelfIndex()).Hp_SetMaxImage(hpMax);
				}
				else
				{
					_scene.EnemyUI_GetController(_target.GetSelfIndex()).Hp_SetMaxImage(hpMax);
				}
			}
			break;
		}
		case 1:
			if (mode == 0)
			{
				_target.Status_AddSP(value - _target.Status_GetSP());
			}
			else
			{
				_target.Status_AddSP(value);
			}
			break;
		case 2:
			if (mode == 0)
			{
				_target.Status_AddDefaultAttack(value - _target.Status_GetDefaultAttack());
			}
			else
			{
				_target.Status_AddDefaultAttack(value);
			}
			break;
		case 3:
			if (mode == 0)
			{
				_target.Status_AddDefaultGuard(value - _target.Status_GetDefaultGuard());
			}
			else
			{
				_target.Status_AddDefaultGuard(value);
			}
			break;
		case 4:
			if (mode == 0)
			{
				_target.Status_AddDefaultSpeed(value - _target.Status_GetDefaultSpeed());
			}
			else
			{
				_target.Status_AddDefaultSpeed(value);
			}
			break;
		case 5:
			if (mode == 0)
			{
				_target.Status_AddDefaultSplit(value - _target.Status_GetDefaultSplit());
			}
			else
			{
				_target.Status_AddDefaultSplit(value);
			}
			break;
		case 6:
			if (mode == 0)
			{
				_target.Status_AddDefaultAvoid(value - _target.Status_GetDefaultAvoid());
			}
			else
			{
				_target.Status_AddDefaultAvoid(value);
			}
			break;
		case 7:
			if (mode == 0)
			{
				_target.Status_AddDefaultCriticalRate(value - _target.Status_GetDefaultCriticalRate());
			}
			else
			{
				_target.Status_AddDefaultCriticalRate(value);
			}
			break;
		case 8:
			if (mode == 0)
			{
				_target.Status_AddDefaultCriticalDamage(value - _target.Status_GetDefaultCriticalDamage());
			}
			else
			{
				_target.Status_AddDefaultCriticalDamage(value);
			}
			break;
		case 9:
			if (mode == 0)
			{
				_target.Status_AddDefaultStamina(value - _target.Status_GetDefaultStamina());
			}
			else
			{
				_target.Status_AddDefaultStamina(value);
			}
			break;
		// Kind 12 takes the element from mode, not from value; a change adds an element entry to
		// the turn view.
		case 12:
		{
			BattleScene.eElementKind element = (BattleScene.eElementKind)mode;
			BattleScene.eElementKind prevElement = _target.Status_GetElement();
			_target.Status_SetElement(element);
			if (prevElement != element)
			{
				_scene.TurnView_Add_Element(_target.GetSelfPlayer(), _target.GetSelfIndex());
			}
			break;
		}
		// For kinds 100 to 102, mode picks the side and lookup: 0 a player by self ID, 1 a player
		// index, 2 an enemy index; modes below 2 mean players. A value of -1 fixes every member of
		// that side instead of one.
		case 100:
		case 101:
		case 102:
		{
			bool isPlayer = mode < 2;
			int targetIndex = -1;
			if (value != -1)
			{
				switch (mode)
				{
				case 0:
				{
					int playerCount = _scene.GetPlayerCount();
					for (int i = 0; i < playerCount; i++)
					{
						if (value == _scene.GetPlayerData(i).GetSelfID())
						{
							targetIndex = i;
							break;
						}
					}
					break;
				}
				case 1:
					targetIndex = value;
					if (targetIndex < 0 || targetIndex >= _scene.GetPlayerCount())
					{
						return;
					}
					break;
				case 2:
					targetIndex = value;
					if (targetIndex < 0 || targetIndex >= _scene.GetEnemyCount())
					{
						return;
					}
					break;
				}
				// A self ID with no match, or a mode above 2, leaves -1 and changes nothing.
				if (targetIndex == -1)
				{
					return;
				}
				_target.SetActionFixTarget(exInt[2] - 100, isPlayer, targetIndex);
			}
			else
			{
				int targetCount = 0;
				if (isPlayer)
				{
					targetCount = _scene.GetPlayerCount();
				}
				else
				{
					targetCount = _scene.GetEnemyCount();
				}
				for (int i = 0; i < targetCount; i++)
				{
					_target.SetActionFixTarget(exInt[2] - 100, isPlayer, i);
				}
			}
			break;
		}
		// Kind 50 passes mode as the action kind, see the BTL_DATA_ACTION_KIND constants, together
		// with value.
		case 50:
			_target.SetActionFix(mode, value);
			break;
		case 51:
			_target.CalcRevival(_scene, value);
			break;
		// Summoning is ignored for players.
		case 52:
			if (_target.GetSelfPlayer())
			{
				break;
			}
			_target.CalcSummon(_scene, value);
			break;
		// Kind 53 scales mode by 1/100 into a ratio: 150 gives 1.5.
		case 53:
		{
			float ratio = mode / 100f;
			_scene.TurnView_Add_Effect(_target.GetSelfPlayer(), _target.GetSelfIndex(), value, false, -1, ratio);
			break;
		}
		case 54:
			_target.SetActionReCount(value);
			break;
		}
	}

	public bool Chara_GetInputEnable()
	{
		return m_chara_inputEnable;
	}

	/// <summary>
	/// Opcodes 1200 to 2199 on the player, NPCs and the character-event sequence. result starts
	/// true; 1200, 1201, 1216, 1241, 1247 and a finished 1215 return false and keep the script
	/// reading.
	/// </summary>
	private bool Chara_EventProc(int _event)
	{
		CharacterManager instance = SingletonMonoBehaviour<CharacterManager>.Instance;
		bool result = true;
		switch (_event)
		{
		case 1200:
			m_chara_inputEnable = true;
			Talk_RequestMapUISetActive(true);
			result = false;
			break;
		case 1201:
			m_chara_inputEnable = false;
			instance.Player_Stop();
			Talk_RequestMapUISetActive(false);
			result = false;
			break;
		case 1202:
			// C# evaluates arguments left to right, so operands are read from the script in the
			// order the parameters appear.
			instance.MainPlayer_GotoMapIndex((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1203:
			instance.MainPlayer_GotoDirection((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1204:
			instance.MainPlayer_GotoMapIndex((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1205:
			instance.MainPlayer_GotoDirection((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1206:
			instance.Player_Stop();
			break;
		// Holds the script on its opcode while MainPlayer_MoveWait reports the move still running.
		case 1207:
			if (instance.MainPlayer_MoveWait())
			{
				ReverseNowEvent(2);
			}
			break;
		// Starts the fade sequence: blocks input, stops the player and NPCs, then fades in; the
		// callback hides characters, NPC collision, emotions and the map UI and clears
		// m_chara_eventInit, which 1209 waits on. The sequence goes on with 1210/1211 (fade out),
		// 1212/1213 (fade in, created NPC data destroyed) and 1214/1215 (restore).
		case 1208:
			m_chara_event_now_proc = true;
			m_chara_eventInit = true;
			m_chara_inputEnable = false;
			instance.Player_Stop();
			instance.Npc_Stop(-1);
			instance.Npc_SetAutoCancel(-1, true);
			SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.1f, delegate
			{
				m_chara_eventInit = false;
				instance.CharacterAllSetActive(false);
				instance.Npc_SetAllCollProc(false);
				instance.HideEmotion();
				MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
				if ((bool)scene)
				{
					scene.MapUISetActive(false);
				}
			});
			break;
		case 1209:
			if (m_chara_eventInit)
			{
				ReverseNowEvent(2);
			}
			break;
		case 1210:
			m_chara_eventStart = true;
			SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(0.1f, delegate
			{
				m_chara_eventStart = false;
			});
			break;
		case 1211:
			if (m_chara_eventStart)
			{
				ReverseNowEvent(2);
			}
			break;
		case 1212:
			m_chara_eventAfter = true;
			SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.1f, delegate
			{
				m_chara_eventAfter = false;
				instance.Npc_CreateDataAllDestroy();
			});
			break;
		case 1213:
			if (m_chara_eventAfter)
			{
				ReverseNowEvent(2);
			}
			break;
		case 1214:
		{
			m_chara_eventEnd = true;
			Map_Effect_Destroy();
			// Party opcodes set m_party_changed, so player animations are reapplied once here at
			// the end of the sequence.
			if (m_party_changed)
			{
				m_party_changed = false;
				instance.Player_AllAnimationSetting(false, false);
			}
			instance.CharacterAllSetActive(true);
			instance.Npc_SetAllCollProc(true);
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.MapUISetActive(true);
			}
			// Input and NPC auto-cancel come back only in the fade-out callback, which is also
			// when 1215 stops waiting.
			SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(0.1f, delegate
			{
				m_chara_event_now_proc = false;
				m_chara_eventEnd = false;
				instance.Npc_SetAutoCancel(-1, false);
				m_chara_inputEnable = true;
			});
			break;
		}
		// Same restore as 1214 without the fade or the party animation step; the flags clear at
		// once and the script continues.
		case 1216:
		{
			m_chara_eventEnd = true;
			Map_Effect_Destroy();
			instance.CharacterAllSetActive(true);
			instance.Npc_SetAllCollProc(true);
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.MapUISetActive(true);
			}
			instance.Npc_SetAutoCancel(-1, false);
			m_chara_inputEnable = true;
			m_chara_event_now_proc = false;
			m_chara_eventEnd = false;
			result = false;
			break;
		}
		// Waits while the 1214 fade runs; once finished it returns false so the next opcode runs
		// in the same turn.
		case 1215:
			if (m_chara_eventEnd)
			{
				ReverseNowEvent(2);
			}
			else
			{
				result = false;
			}
			break;
		case 1217:
			instance.Npc_SetActive((short)ReadEvent(2), true);
			break;
		// The list forms of these NPC opcodes read 2-byte NPC numbers until a -1 operand.
		case 1218:
			while (true)
			{
				exInt[0] = (short)ReadEvent(2);
				if (exInt[0] == -1)
				{
					break;
				}
				instance.Npc_SetActive(exInt[0], true);
			}
			break;
		case 1219:
			instance.Npc_SetActive((short)ReadEvent(2), false);
			break;
		case 1220:
			while (true)
			{
				exInt[0] = (short)ReadEvent(2);
				if (exInt[0] == -1)
				{
					break;
				}
				instance.Npc_SetActive(exInt[0], false);
			}
			break;
		case 1221:
			instance.Npc_SetImageActive((short)ReadEvent(2), true);
			break;
		case 1222:
			while (true)
			{
				exInt[0] = (short)ReadEvent(2);
				if (exInt[0] == -1)
				{
					break;
				}
				instance.Npc_SetImageActive(exInt[0], true);
			}
			break;
		case 1223:
			instance.Npc_SetImageActive((short)ReadEvent(2), false);
			break;
		case 1224:
			while (true)
			{
				exInt[0] = (short)ReadEvent(2);
				if (exInt[0] == -1)
				{
					break;
				}
				instance.Npc_SetImageActive(exInt[0], false);
			}
			break;
		case 1225:
			instance.Npc_SetPosition((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1226:
			instance.Npc_SetPositionAtNpcPosition((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1227:
			instance.Npc_SetMoveToPosition((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1228:
			instance.Npc_SetMoveToDirection((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1229:
			instance.Npc_SetMoveToPosition((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1230:
			instance.Npc_SetMoveToDirection((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		// Rewinds 4 bytes, the opcode and its NPC operand, while that NPC is still moving.
		case 1231:
			if (instance.Npc_MoveWait((short)ReadEvent(2)))
			{
				ReverseNowEvent(4);
			}
			break;
		case 1232:
			instance.Npc_SetDirection((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1233:
			instance.Npc_SetDirectionMulti((short)ReadEvent(2), (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1234:
			instance.Npc_SetDirectionToChara((short)ReadEvent(2), 1, (short)ReadEvent(2));
			break;
		case 1235:
			instance.Npc_SetDirectionMultiToChara((short)ReadEvent(2), 1, (short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 1236:
			instance.Npc_SetDirectionToChara((short)ReadEvent(2), 0);
			break;
		case 1237:
			instance.Npc_SetDirectionMultiToChara((short)ReadEvent(2), 0, -1, (short)ReadEvent(2));
			break;
		case 1238:
			instance.Npc_Stop((short)ReadEvent(2));
			break;
		case 1239:
			instance.Npc_SetAutoCancel((short)ReadEvent(2), false);
			break;
		case 1240:
			instance.Npc_SetAutoCancel((short)ReadEvent(2), true);
			break;
		case 1241:
			instance.Npc_SetMoveSpeed((short)ReadEvent(2), GetReadEventFloatToShort(2));
			result = false;
			break;
		case 1242:
			instance.Npc_SetCollProc((short)ReadEvent(2), true);
			break;
		case 1243:
			instance.Npc_SetCollProc((short)ReadEvent(2), false);
			break;
		case 1246:
			instance.Party_SetPositionToNpc((short)ReadEvent(2));
			break;
		case 1247:
			instance.Npc_SetAnimSpeed((short)ReadEvent(2), GetReadEventFloatToShort(2));
			result = false;
			break;
		case 1248:
		{
			short npc_number = (short)ReadEvent(2);
			// Operands are scaled by 1/100 and then by 0.24, the unit that map positions in this
			// class use per grid step: a stored 50 shifts 0.12.
			Vector2 offset = new Vector2(GetReadEventFloatToShort(2) * 0.24f, GetReadEventFloatToShort(2) * 0.24f);
			instance.Nps_ShiftSprite(npc_number, offset);
			break;
		}
		// 1244 and 1245 only consume their operands and have no other effect.
		case 1244:
			ReadEvent(2);
			ReadEventString();
			ReadEvent(2);
			break;
		case 1245:
			ReadEvent(2);
			ReadEventString();
			ReadEvent(2);
			ReadEventString();
			ReadEvent(2);
			break;
		case 1249:
			instance.Player_SetPosition((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		}
		return result;
	}

	public bool Chara_CheckCharaEventNowProc()
	{
		return m_chara_event_now_proc;
	}

	/// <summary>
	/// Opcodes 500 to 522 hand this manager to a LoadDataManager loader; each of them, and any
	/// unknown code in the range, ends the turn.
	/// </summary>
	private bool Load_EventProc(int _event)
	{
		LoadDataManager instance = SingletonMonoBehaviour<LoadDataManager>.Instance;
		switch (_event)
		{
		case 500:
			instance.Load_TalkData(this);
			break;
		case 510:
			instance.Load_SkillData(this);
			break;
		case 511:
			instance.Load_PassiveData(this);
			break;
		case 503:
			instance.Load_ExpData(this);
			break;
		case 504:
			instance.Load_EquipData(this, 0);
			break;
		case 505:
			instance.Load_EquipData(this, 1);
			break;
		case 506:
			instance.Load_EquipData(this, 2);
			break;
		case 507:
			instance.Load_MaterialData(this);
			break;
		case 501:
			instance.Load_CharaData(this);
			break;
		case 502:
			instance.Load_GrowData(this);
			break;
		case 512:
			instance.Load_QuestData(this);
			break;
		case 513:
			instance.Load_EncountData(this);
			break;
		case 514:
			instance.Load_EffectData(this);
			break;
		case 509:
			instance.Load_EnemyData(this);
			break;
		case 516:
			instance.Load_MapData(this);
			break;
		case 515:
			instance.Load_MapTextData(this);
			break;
		case 520:
			instance.Load_MapEffData(this);
			break;
		case 508:
			instance.Load_ShopData(this);
			break;
		case 517:
			instance.Load_TreasureData(this);
			break;
		case 518:
			instance.Load_LearnData(this, false);
			break;
		case 519:
			instance.Load_LearnData(this, true);
			break;
		case 521:
			instance.Load_WarpData(this);
			break;
		case 522:
			instance.Load_MapIconData(this);
			break;
		}
		return true;
	}

	/// <summary>
	/// Returns true when no message is active; while one is, the talk input and drawing run and
	/// false comes back.
	/// </summary>
	public bool MainProc()
	{
		if (!Talk_MainProc())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs opcodes of one slot until a handler ends the turn; returns false without reading when
	/// the slot is inactive or paused. Codes go by range: below 100 flow control, then 100 BGM, 200
	/// SE, 300 talk, 500 loading, 700 selection, 800 system message, 900 telop, 1000 fade, 1100
	/// camera, 1200 characters, 2200 map, 3000 party, 3100 battle and 3500 data. Codes of 4500 and
	/// up end the turn with no effect.
	/// </summary>
	public bool Play(int _evtNumber)
	{
		if (!m_isEventActive[_evtNumber] || m_isEventPause[_evtNumber])
		{
			return false;
		}
		int eventCode = 0;
		// Must be set before the first ReadEvent, which reads from this slot.
		m_playingNumber = _evtNumber;
		while (true)
		{
			eventCode = (short)ReadEvent(2);
			m_prevEventNumber = eventCode;
			if (eventCode < 100)
			{
				if (!DefaultEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 200)
			{
				if (!BgmEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 300)
			{
				if (!SeEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 500)
			{
				if (!Talk_EventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 700)
			{
				if (!Load_EventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 800)
			{
				if (!SelectEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 900)
			{
				if (!SysMesEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 1000)
			{
				if (!TelopEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 1100)
			{
				if (!FadeEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 1200)
			{
				if (!CameraEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 2200)
			{
				if (!Chara_EventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 3000)
			{
				if (!Map_EventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 3100)
			{
				if (!PartyEventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 3500)
			{
				if (!Battle_EventProc(eventCode))
				{
					continue;
				}
			}
			else if (eventCode < 4500 && !Data_EventProc(eventCode))
			{
				continue;
			}
			break;
		}
		return true;
	}

	public bool CheckInputStop()
	{
		if (!m_chara_inputEnable)
		{
			return true;
		}
		return SingletonMonoBehaviour<MessageManager>.Instance.CheckPlayerStop();
	}

	public bool CheckPlayerStop()
	{
		return SingletonMonoBehaviour<MessageManager>.Instance.CheckPlayerStop();
	}

	public bool CheckNpcStop()
	{
		return false;
	}

	/// <summary>
	/// Flow opcodes 0 to 14. A false result from an ms_EV_ method makes this return false, so Play
	/// keeps reading; a true result ends the turn. Opcode 0 and unknown codes also end the turn.
	/// </summary>
	private bool DefaultEventProc(int _event)
	{
		switch (_event)
		{
		case 0:
			break;
		case 1:
			if (!ms_EV_FINISH())
			{
				return false;
			}
			break;
		case 2:
			if (!ms_EV_JUMP())
			{
				return false;
			}
			break;
		case 3:
			if (!ms_EV_CALL_BLOCK())
			{
				return false;
			}
			break;
		case 4:
			if (!ms_EV_BACK_BLOCK())
			{
				return false;
			}
			break;
		case 6:
			if (!ms_EV_START_EVENT())
			{
				return false;
			}
			break;
		case 7:
			if (!ms_EV_CHANGE_EVENT())
			{
				return false;
			}
			break;
		case 8:
			if (!ms_EV_START_SUB_EVENT())
			{
				return false;
			}
			break;
		case 9:
			if (!ms_EV_WAIT())
			{
				return false;
			}
			break;
		case 10:
			if (!ms_EV_WAIT_TIME())
			{
				return false;
			}
			break;
		case 11:
			// Flag numbers are signed 2-byte operands.
			if (!ms_EV_EF_ON((short)ReadEvent(2)))
			{
				return false;
			}
			break;
		case 12:
			if (!ms_EV_EF_OFF((short)ReadEvent(2)))
			{
				return false;
			}
			break;
		// 13 and 14 set or clear every flag in an inclusive range: bounds 10 and 12 touch flags
		// 10, 11 and 12, and an upper bound below the lower one touches none.
		case 13:
		{
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			for (int i = exInt[0]; i <= exInt[1]; i++)
			{
				ms_EV_EF_ON(i);
			}
			return false;
		}
		case 14:
		{
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			for (int i = exInt[0]; i <= exInt[1]; i++)
			{
				ms_EV_EF_OFF(i);
			}
			return false;
		}
		case 5:
			if (!ms_EV_CHECK_NUMBER())
			{
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Frees the current slot, clears the sub-event marker when this slot was the sub-event and
	/// tells MessageManager the analysis finished; returns true, so the turn ends.
	/// </summary>
	public bool ms_EV_FINISH()
	{
		if (m_playingNumber == m_nowSubEvent)
		{
			m_nowSubEvent = -1;
		}
		DeleteEventer(m_playingNumber);
		SingletonMonoBehaviour<MessageManager>.Instance.MessageAnalyzeFinish(true);
		return true;
	}

	/// <summary>
	/// Operands: a 1-byte block number, then a 2-byte flag; see CheckFlag for 0 and negative flags.
	/// </summary>
	public bool ms_EV_JUMP()
	{
		exInt[0] = (byte)ReadEvent(1);
		exInt[1] = (short)ReadEvent(2);
		return ms_EV_JUMP(exInt[0], exInt[1]);
	}

	/// <summary>
	/// Sets the read position to the block's start when the flag check passes; always returns false
	/// so reading carries on at the new position.
	/// </summary>
	public bool ms_EV_JUMP(int _jump, int _flag)
	{
		if (CheckFlag(_flag))
		{
			m_readPosition[m_playingNumber] = m_blockAdress[m_playingNumber][_jump];
		}
		return false;
	}

	/// <summary>
	/// Pushes the position after its own operands and enters the block when the flag is 0 or
	/// passes; ms_EV_BACK_BLOCK returns there later. The stack holds 16 entries per slot.
	/// </summary>
	public bool ms_EV_CALL_BLOCK()
	{
		exInt[0] = (byte)ReadEvent(1);
		exInt[1] = (short)ReadEvent(2);
		if (exInt[1] == 0 || CheckFlag(exInt[1]))
		{
			m_backupAddressFromSubEvent[m_playingNumber][m_subBlockDeep[m_playingNumber]] = m_readPosition[m_playingNumber];
			m_subBlockDeep[m_playingNumber]++;
			m_readPosition[m_playingNumber] = m_blockAdress[m_playingNumber][exInt[0]];
		}
		return false;
	}

	/// <summary>
	/// Pops the last return position; with an empty stack the eventer restarts from offset 0.
	/// </summary>
	public bool ms_EV_BACK_BLOCK()
	{
		if (m_subBlockDeep[m_playingNumber] <= 0)
		{
			m_readPosition[m_playingNumber] = 0;
		}
		else
		{
			m_subBlockDeep[m_playingNumber]--;
			m_readPosition[m_playingNumber] = m_backupAddressFromSubEvent[m_playingNumber][m_subBlockDeep[m_playingNumber]];
		}
		return false;
	}

	public int GetDeep(int _evtNumber)
	{
		return m_subBlockDeep[_evtNumber];
	}

	/// <summary>
	/// Starts another eventer when _checkFlag is 0 or passes; an empty file name means the current
	/// slot's file. Returns the new slot, or -1.
	/// </summary>
	public int StartSetEventer(string _fileName, string _jumpEventerName, int _checkFlag)
	{
		if (_checkFlag != 0 && !CheckFlag(_checkFlag))
		{
			return -1;
		}
		if (_fileName.Equals(string.Empty))
		{
			_fileName = m_evFileName[m_playingNumber];
		}
		return SetEventer(_fileName, _jumpEventerName);
	}

	/// <summary>
	/// Operands: file string, eventer string and a 2-byte flag; the new eventer runs alongside this
	/// one.
	/// </summary>
	public bool ms_EV_START_EVENT()
	{
		exStr[0] = ReadEventString();
		exStr[1] = ReadEventString();
		exInt[0] = (short)ReadEvent(2);
		StartSetEventer(exStr[0], exStr[1], exInt[0]);
		return false;
	}

	/// <summary>
	/// Replaces this eventer: starts the new one, hands it the sub-event role if this slot held it,
	/// frees this slot and ends the turn. If the start fails, a sub-event marker held by this slot
	/// becomes -1.
	/// </summary>
	public bool ms_EV_CHANGE_EVENT()
	{
		exStr[0] = ReadEventString();
		exStr[1] = ReadEventString();
		exInt[0] = (short)ReadEvent(2);
		int newEventer = StartSetEventer(exStr[0], exStr[1], exInt[0]);
		if (m_nowSubEvent == m_playingNumber)
		{
			m_nowSubEvent = newEventer;
		}
		DeleteEventer(m_playingNumber);
		return true;
	}

	/// <summary>
	/// At most one sub-event runs at a time: while one runs, this opcode rewinds and ends the turn,
	/// retrying on the next one. With the marker at -1 the operands are read and dropped. Otherwise
	/// the new slot becomes the sub-event, and a failed start stores -1.
	/// </summary>
	public bool ms_EV_START_SUB_EVENT()
	{
		if (m_nowSubEvent >= 0)
		{
			m_readPosition[m_playingNumber] -= 2;
			return true;
		}
		if (m_nowSubEvent == -1)
		{
			ReadEventString();
			ReadEventString();
			ReadEvent(2);
			return false;
		}
		exStr[0] = ReadEventString();
		exStr[1] = ReadEventString();
		exInt[0] = (short)ReadEvent(2);
		m_nowSubEvent = StartSetEventer(exStr[0], exStr[1], exInt[0]);
		return false;
	}

	/// <summary>
	/// Operand: a frame count. The first visit stores the count and leaves the read position on the
	/// opcode; each later visit counts down one and, on reaching zero, skips the operand. A count
	/// of 3 ends the turn at this opcode four times before the script moves on; only a positive
	/// count ever lets it pass.
	/// </summary>
	public bool ms_EV_WAIT()
	{
		if (m_waitFrameTimer[m_playingNumber] > 0)
		{
			m_waitFrameTimer[m_playingNumber]--;
			if (m_waitFrameTimer[m_playingNumber] <= 0)
			{
				// The opcode has just been read, so +2 moves past the operand to the next opcode.
				m_readPosition[m_playingNumber] += 2;
				return true;
			}
		}
		else
		{
			// Reading the count advanced 2; this line and the one after the else step back 4 in
			// all, onto the opcode.
			m_waitFrameTimer[m_playingNumber] = (short)ReadEvent(2);
			m_readPosition[m_playingNumber] -= 2;
		}
		m_readPosition[m_playingNumber] -= 2;
		return true;
	}

	/// <summary>
	/// Time-based form of ms_EV_WAIT: the operand is seconds scaled by 1/100, so 250 waits 2.5 s,
	/// measured with Time.time from the turn that armed it. A value of 0 or below is read again on
	/// every turn.
	/// </summary>
	public bool ms_EV_WAIT_TIME()
	{
		if (m_waitTimeTimer[m_playingNumber] > 0f)
		{
			float time = Time.time;
			if (time - m_waitTimeTimerTemp[m_playingNumber] >= m_waitTimeTimer[m_playingNumber])
			{
				m_waitTimeTimer[m_playingNumber] = -1f;
				m_readPosition[m_playingNumber] += 2;
				return true;
			}
		}
		else
		{
			m_waitTimeTimer[m_playingNumber] = GetReadEventFloatToShort(2);
			m_readPosition[m_playingNumber] -= 2;
			m_waitTimeTimerTemp[m_playingNumber] = Time.time;
		}
		m_readPosition[m_playingNumber] -= 2;
		return true;
	}

	/// <summary>
	/// Flag n sets bit n &amp; 31 of m_ef[n &gt;&gt; 5]: flag 33 sets bit 1 of m_ef[1]. Returns
	/// false so reading continues; ms_EV_EF_OFF clears the same bit.
	/// </summary>
	public bool ms_EV_EF_ON(int _num)
	{
		m_ef[_num >> 5] |= 1 << (_num & 0x1F);
		return false;
	}

	public bool ms_EV_EF_OFF(int _num)
	{
		m_ef[_num >> 5] &= (int)(uint.MaxValue ^ (1 << (_num & 0x1F)));
		return false;
	}

	/// <summary>
	/// Multi-way jump: a 2-byte count, then that many 1-byte block numbers, of which the entry at
	/// m_jumpNumber is taken. Example: table 4, 7, 9 with m_jumpNumber 1 jumps to block 7. Opcode
	/// 701 stores a finished choice in m_jumpNumber.
	/// </summary>
	public bool ms_EV_CHECK_NUMBER()
	{
		int count = (short)ReadEvent(2);
		m_jumpAdress = new byte[count];
		for (int i = 0; i < count; i++)
		{
			m_jumpAdress[i] = (byte)ReadEvent(1);
		}
		m_readPosition[m_playingNumber] = m_blockAdress[m_playingNumber][m_jumpAdress[m_jumpNumber] & 0xFF];
		m_jumpAdress = null;
		return false;
	}

	public void SetJumpNumber(int _number)
	{
		m_jumpNumber = _number;
	}

	/// <summary>
	/// Starts an eventer from the current file; returns true, ending the turn, only when it could
	/// not be started.
	/// </summary>
	public bool ms_EV_CALL_EVENT()
	{
		exStr[1] = ReadEventString();
		exInt[0] = (short)ReadEvent(2);
		if (StartSetEventer(string.Empty, exStr[1], exInt[0]) < 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Holds on its opcode while a sub-event slot is set; returns false once the marker is
	/// negative.
	/// </summary>
	public bool ms_EV_WAIT_SUB_EVENT()
	{
		if (m_nowSubEvent >= 0)
		{
			m_readPosition[m_playingNumber] -= 2;
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Opcodes 100 to 111; track numbers go through AudioName to file names, and every code ends
	/// the turn.
	/// </summary>
	public bool BgmEventProc(int _event)
	{
		AudioManager instance = SingletonMonoBehaviour<AudioManager>.Instance;
		switch (_event)
		{
		case 100:
			instance.BGM_Play(AudioName.GetBgmFileName((short)ReadEvent(2)));
			break;
		case 101:
		{
			exInt[0] = (short)ReadEvent(2);
			// Two operands scaled by 1/100 become the second and third BGM_Play arguments.
			exFloat[0] = GetReadEventFloatToShort(2);
			exFloat[1] = GetReadEventFloatToShort(2);
			instance.BGM_Play(AudioName.GetBgmFileName(exInt[0]), exFloat[0], exFloat[1]);
			break;
		}
		case 102:
			instance.BGM_SetVolume(GetReadEventFloatToShort(2));
			break;
		case 103:
			instance.BGM_SetMute(true);
			break;
		case 104:
			instance.BGM_SetMute(false);
			break;
		case 105:
			instance.BGM_Stop();
			break;
		case 106:
			instance.BGM_FadeOut(GetReadEventFloatToShort(2));
			break;
		case 107:
			instance.BGM_Load(AudioName.GetBgmFileName((short)ReadEvent(2)), null);
			break;
		case 108:
		{
			// A count operand, then that many track numbers.
			List<string> list = new List<string>();
			exInt[0] = (short)ReadEvent(2);
			for (int i = 0; i < exInt[0]; i++)
			{
				list.Add(AudioName.GetBgmFileName((short)ReadEvent(2)));
			}
			instance.BGM_Load(list.ToArray(), false);
			break;
		}
		case 109:
			instance.BGM_SetLoadMaxCount((short)ReadEvent(2));
			break;
		case 110:
			instance.BGM_Delete((short)ReadEvent(2));
			break;
		case 111:
			instance.BGM_Reset();
			break;
		}
		return true;
	}

	/// <summary>
	/// Opcodes 200 to 211 for sound effects; every code ends the turn.
	/// </summary>
	public bool SeEventProc(int _event)
	{
		AudioManager audio = SingletonMonoBehaviour<AudioManager>.Instance;
		switch (_event)
		{
		case 200:
			audio.SE_Play(AudioName.GetSeFileName((short)ReadEvent(2)));
			break;
		case 201:
		{
			exInt[0] = (short)ReadEvent(2);
			float delay = GetReadEventFloatToShort(2);
			int seId = exInt[0];
			// The callback captures the local seId rather than exInt[0], which later opcodes
			// overwrite before the delay ends.
			StartCoroutine(Util.DelayMethodTime(delay, true, delegate
			{
				audio.SE_Play(AudioName.GetSeFileName(seId));
			}));
			break;
		}
		case 202:
			audio.SE_SetVolume(GetReadEventFloatToShort(2));
			break;
		case 203:
			audio.SE_SetMute(true);
			break;
		case 204:
			audio.SE_SetMute(false);
			break;
		case 205:
			audio.SE_Load(AudioName.GetSeFileName((short)ReadEvent(2)), null);
			break;
		case 206:
		{
			List<string> list = new List<string>();
			exInt[0] = (short)ReadEvent(2);
			for (int i = 0; i < exInt[0]; i++)
			{
				list.Add(AudioName.GetSeFileName((short)ReadEvent(2)));
			}
			audio.SE_Load(list.ToArray(), false);
			break;
		}
		case 207:
			audio.SE_SetLoadMaxCount((short)ReadEvent(2));
			break;
		case 208:
			audio.SE_Delete((short)ReadEvent(2));
			break;
		case 209:
			audio.SE_Reset();
			break;
		case 210:
			audio.SE_PlayLoop(AudioName.GetSeFileName((short)ReadEvent(2)));
			break;
		case 211:
			audio.SE_StopLoop();
			break;
		}
		return true;
	}

	public bool SelectEventProc(int _event)
	{
		switch (_event)
		{
		// Shows a choice list: a count, a default option, then that many string indexes, all
		// enabled.
		case 700:
		{
			int count = (short)ReadEvent(2);
			int selectOption = (short)ReadEvent(2);
			string[] texts = new string[count];
			bool[] enables = new bool[count];
			for (int i = 0; i < count; i++)
			{
				texts[i] = ReadEventString();
				enables[i] = true;
			}
			SingletonMonoBehaviour<UIManager>.Instance.Select_Setting(count, texts, enables, selectOption);
			break;
		}
		case 701:
		{
			// Select_Proc returns -1 while undecided; the opcode repeats until a choice is made,
			// and that index then drives ms_EV_CHECK_NUMBER.
			int selected = SingletonMonoBehaviour<UIManager>.Instance.Select_Proc();
			if (selected == -1)
			{
				ReverseNowEvent(2);
			}
			else
			{
				m_jumpNumber = selected;
			}
			break;
		}
		}
		return true;
	}

	public bool SysMesEventProc(int _event)
	{
		switch (_event)
		{
		case 800:
			SingletonMonoBehaviour<UIManager>.Instance.SysMes_Show(true, ReadEventString());
			break;
		// Holds the script on this opcode until SysMes_Proc reports true.
		case 801:
			if (!SingletonMonoBehaviour<UIManager>.Instance.SysMes_Proc())
			{
				ReverseNowEvent(2);
			}
			break;
		}
		return true;
	}

	public bool TelopEventProc(int _event)
	{
		switch (_event)
		{
		// 900 to 902 show a telop with a string and four scaled floats; 901 adds a colour from
		// Util.eColorList, and 902 also sets its alpha from one more scaled operand. 903 holds
		// until Telop_Proc reports done.
		case 900:
			SingletonMonoBehaviour<UIManager>.Instance.Telop_Show(ReadEventString(), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2));
			break;
		case 901:
			SingletonMonoBehaviour<UIManager>.Instance.Telop_Show(ReadEventString(), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2), GetReadEventFloatToShort(2), ((Util.eColorList)ReadEvent(2)).GetColor());
			break;
		case 902:
		{
			exStr[0] = ReadEventString();
			exFloat[0] = GetReadEventFloatToShort(2);
			exFloat[1] = GetReadEventFloatToShort(2);
			exFloat[2] = GetReadEventFloatToShort(2);
			exFloat[3] = GetReadEventFloatToShort(2);
			Color color = ((Util.eColorList)ReadEvent(2)).GetColor();
			color.a = GetReadEventFloatToShort(2);
			SingletonMonoBehaviour<UIManager>.Instance.Telop_Show(exStr[0], exFloat[0], exFloat[1], exFloat[2], exFloat[3], color);
			break;
		}
		case 903:
			if (!SingletonMonoBehaviour<UIManager>.Instance.Telop_Proc())
			{
				ReverseNowEvent(2);
			}
			break;
		case 905:
			SingletonMonoBehaviour<UIManager>.Instance.Telop_SetHideTime(GetReadEventFloatToShort(2));
			break;
		}
		return true;
	}

	public bool FadeEventProc(int _event)
	{
		FadeManager instance = SingletonMonoBehaviour<FadeManager>.Instance;
		switch (_event)
		{
		case 1000:
			instance.SetFadeColor(((Util.eColorList)(short)ReadEvent(2)).GetColor());
			break;
		case 1001:
			instance.FadeIn(GetReadEventFloatToShort(2));
			break;
		// 1002 and 1004 read two more signed operands after the duration and divide each by 100.
		case 1002:
			instance.FadeIn(GetReadEventFloatToShort(2), null, null, (short)ReadEvent(2) / 100f, (short)ReadEvent(2) / 100f);
			break;
		case 1003:
			instance.FadeOut(GetReadEventFloatToShort(2));
			break;
		case 1004:
			instance.FadeOut(GetReadEventFloatToShort(2), null, null, (short)ReadEvent(2) / 100f, (short)ReadEvent(2) / 100f);
			break;
		}
		return true;
	}

	public bool CameraEventProc(int _event)
	{
		switch (_event)
		{
		// Zooms over the second operand's duration when it is above zero, and at once otherwise.
		case 1100:
		{
			exFloat[0] = GetReadEventFloatToShort(2);
			exFloat[1] = GetReadEventFloatToShort(2);
			if (exFloat[1] > 0f)
			{
				StartCoroutine(Camera.main.GetComponent<BaseCamera>().SetZoomFade(exFloat[0], exFloat[1]));
			}
			else
			{
				Camera.main.GetComponent<BaseCamera>().SetZoom(exFloat[0]);
			}
			break;
		}
		case 1101:
			Camera.main.GetComponent<MoveCamera>().TrakingSetting.IsMove = true;
			break;
		case 1102:
			Camera.main.GetComponent<MoveCamera>().TrakingSetting.IsMove = false;
			break;
		case 1103:
			Camera.main.GetComponent<MoveCamera>().SetTrakingTarget(SingletonMonoBehaviour<CharacterManager>.Instance.GetCharacterObject((short)ReadEvent(2), (short)ReadEvent(2)).transform);
			break;
		case 1104:
			Camera.main.GetComponent<MoveCamera>().TrakingSetting.LateSpeed = GetReadEventFloatToShort(2);
			break;
		case 1105:
		case 1106:
		{
			Vector2 targetPos = Vector2.zero;
			// Grid to world: x * 0.24 + 0.12 and -(y + 1) * 0.24; cell (10, 5) gives (2.52,
			// -1.44).
			targetPos.x = (short)ReadEvent(2) * 0.24f + 0.12f;
			targetPos.y = ((short)ReadEvent(2) + 1f) * 0.24f * -1f;
			float pos_time = GetReadEventFloatToShort(2);
			bool slowDown = false;
			// 1106 passes the curve flag; 1105 moves linearly.
			if (_event == 1106)
			{
				slowDown = true;
			}
			StartCoroutine(Camera_MoveProc(targetPos, pos_time, slowDown));
			break;
		}
		}
		return true;
	}

	/// <summary>
	/// Coroutine that moves the camera from where it is to _pos over _time seconds, keeping its z.
	/// rate starts as remaining time over _time and is flipped into progress, so at half time the
	/// camera is halfway before any curve. The loop ends when no time remains, and the last lines
	/// snap to the target, which is all that happens when _time is 0 or less. Tracking stays off
	/// afterwards; opcode 1101 turns it on again.
	/// </summary>
	private IEnumerator Camera_MoveProc(Vector2 _pos, float _time, bool _slow_down)
	{
		MoveCamera camera = Camera.main.GetComponent<MoveCamera>();
		camera.TrakingSetting.IsMove = false;
		Vector3 init_pos = camera.gameObject.transform.position;
		Vector3 target_pos = _pos;
		target_pos.z = camera.gameObject.transform.position.z;
		Vector3 distance = target_pos - init_pos;
		if (_time > 0f)
		{
			float end_time = _time + Time.time;
			for (float rate = Mathf.Clamp01((end_time - Time.time) / _time); rate > 0f; rate = Mathf.Clamp01((end_time - Time.time) / _time))
			{
				rate = 1f - rate;
				if (_slow_down)
				{
					rate = SelfData.m_util_slowDonwCurve.Evaluate(rate);
				}
				camera.gameObject.transform.position = init_pos + distance * rate;
				camera.RequestKeepInside();
				yield return null;
			}
		}
		camera.gameObject.transform.position = target_pos;
		camera.RequestKeepInside();
	}

	/// <summary>
	/// Opcodes 3000 to 3028 on party and character save data. result starts false, so most continue
	/// at once; 3016 to 3021 end the turn. Every code here also sets m_party_changed.
	/// </summary>
	public bool PartyEventProc(int _event)
	{
		bool result = false;
		m_party_changed = true;
		switch (_event)
		{
		case 3000:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_Entry((short)ReadEvent(2));
			break;
		case 3001:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_Entry((short)ReadEvent(2), true);
			break;
		case 3002:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_Entry((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 3003:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_ChangeNumber((short)ReadEvent(2), (short)ReadEvent(2));
			break;
		case 3004:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_Release((short)ReadEvent(2));
			break;
		case 3005:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_RelaseAtCharaID((short)ReadEvent(2));
			break;
		case 3006:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_NewEntry((short)ReadEvent(2));
			break;
		case 3007:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_Release((short)ReadEvent(2));
			break;
		case 3008:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_SetActive((short)ReadEvent(2));
			break;
		case 3009:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_SetActive((short)ReadEvent(2), false);
			break;
		case 3010:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_SetPartyLock((short)ReadEvent(2));
			break;
		case 3011:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_NowEntryCharaLock();
			break;
		case 3012:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_SetPartyLock((short)ReadEvent(2), false);
			break;
		case 3013:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_LockAllRelease();
			break;
		// 3014 and 3015 read a 1-byte block, then the character operands, and jump when
		// Party_CheckEntryChara returns anything but -1.
		case 3014:
		{
			byte jumpBlock = (byte)ReadEvent(1);
			if (SingletonMonoBehaviour<SaveDataManager>.Instance.Party_CheckEntryChara((short)ReadEvent(2)) != -1)
			{
				m_readPosition[m_playingNumber] = m_blockAdress[m_playingNumber][jumpBlock];
			}
			break;
		}
		case 3015:
		{
			byte jumpBlock = (byte)ReadEvent(1);
			if (SingletonMonoBehaviour<SaveDataManager>.Instance.Party_CheckEntryChara((short)ReadEvent(2), (short)ReadEvent(2)) != -1)
			{
				m_readPosition[m_playingNumber] = m_blockAdress[m_playingNumber][jumpBlock];
			}
			break;
		}
		case 3016:
		{
			result = true;
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.PartyEdit_SetEnable();
			}
			break;
		}
		// 3017 to 3019 enable party editing for party 1, 2 or 3.
		case 3017:
		case 3018:
		case 3019:
		{
			result = true;
			int partyNumber = -1;
			switch (_event)
			{
			case 3017:
				partyNumber = 1;
				break;
			case 3018:
				partyNumber = 2;
				break;
			case 3019:
				partyNumber = 3;
				break;
			}
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.PartyEdit_SetEnable(partyNumber);
			}
			break;
		}
		// While party editing runs the opcode repeats; once it is done, 3020 destroys the editor
		// and 3021 leaves it.
		case 3020:
		case 3021:
		{
			result = true;
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				if (scene.PartyEdit_MainProc())
				{
					m_readPosition[m_playingNumber] -= 2;
				}
				else if (_event == 3020)
				{
					scene.PartyEdit_Destroy();
				}
			}
			break;
		}
		case 3022:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_ResetTemp();
			break;
		// The party number 1 to 3 follows from the opcode; then a -1 terminated list of character
		// IDs is read.
		case 3023:
		case 3024:
		case 3025:
		{
			int partyNumber = -1;
			switch (_event)
			{
			case 3023:
				partyNumber = 1;
				break;
			case 3024:
				partyNumber = 2;
				break;
			case 3025:
				partyNumber = 3;
				break;
			}
			while (true)
			{
				int charaId = (short)ReadEvent(2);
				if (charaId == -1)
				{
					break;
				}
				SingletonMonoBehaviour<SaveDataManager>.Instance.Party_TempInitialize(partyNumber, charaId);
			}
			break;
		}
		case 3026:
		case 3027:
		case 3028:
		{
			int partyNumber = -1;
			switch (_event)
			{
			case 3026:
				partyNumber = 1;
				break;
			case 3027:
				partyNumber = 2;
				break;
			case 3028:
				partyNumber = 3;
				break;
			}
			SingletonMonoBehaviour<SaveDataManager>.Instance.Party_TempCopy(partyNumber);
			break;
		}
		}
		return result;
	}

	private void Map_EffPreLoaf_Reset()
	{
		m_map_eff_created = false;
		m_map_eff_create_start = false;
		m_map_eff_obj = null;
	}

	/// <summary>
	/// Three-state loader for one effect prefab: the first call starts Addressables.LoadAsset and
	/// returns true, calls while the result is still null return true, and the first call that
	/// finds it marks it created and returns false. True means the opcode must be retried.
	/// </summary>
	private bool Map_EffPreLoad(string _path)
	{
		if (m_map_eff_created)
		{
			return false;
		}
		if (m_map_eff_create_start)
		{
			if (m_map_eff_obj != null)
			{
				m_map_eff_created = true;
				return false;
			}
			return true;
		}
		m_map_eff_create_start = true;
		Addressables.LoadAsset<GameObject>(_path).Completed += delegate(UnityEngine.ResourceManagement.IAsyncOperation<GameObject> _e)
		{
			m_map_eff_obj = _e.Result;
		};
		return true;
	}

	/// <summary>
	/// Opcodes 2200 to 2224 on the map scene and map effects; every code ends the turn.
	/// </summary>
	private bool Map_EventProc(int _event)
	{
		switch (_event)
		{
		case 2200:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.Load_RequestMapChange(ReadEventString());
			}
			break;
		}
		case 2201:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.Load_RequestMapChange(ReadEventString(), (short)ReadEvent(2));
			}
			break;
		}
		case 2202:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.Shop_RequestProcStart((short)ReadEvent(2));
			}
			break;
		}
		// Operands: a control slot and an effect table id; the asset path comes from
		// m_effect_s[id, 0].
		case 2203:
		case 2204:
		case 2205:
		{
			LoadDataManager loadData = SingletonMonoBehaviour<LoadDataManager>.Instance;
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			if (Map_EffPreLoad(loadData.m_effect_s[exInt[1], 0]))
			{
				// While loading, rewinds 6 bytes, the opcode and both operands, so the whole
				// opcode runs again next turn.
				m_readPosition[m_playingNumber] -= 6;
				break;
			}
			exInt[2] = (short)ReadEvent(2);
			exInt[3] = (short)ReadEvent(2);
			// 2203 and 2205 create kind 20 and 2204 kind 21, which Map_Effect_Destroy keeps by
			// default; only 2205 passes false for after_hide.
			int kind = -1;
			switch (_event)
			{
			case 2205:
			case 2203:
				kind = 20;
				break;
			case 2204:
				kind = 21;
				break;
			}
			bool after_hide = true;
			if (_event == 2205)
			{
				after_hide = false;
			}
			// Cell centre: x * 0.24 + 0.12 and -y * 0.24 - 0.12, with z from m_effect_f[id, 3];
			// cell (3, 4) gives (0.84, -1.08).
			Vector3 position = new Vector3(exInt[2] * 0.24f + 0.12f, exInt[3] * 0.24f * -1f - 0.12f, loadData.m_effect_f[exInt[1], 3]);
			m_map_eff_kinds[exInt[0]] = kind;
			SS6_EffectManager effectManager = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
			m_map_eff_indexs[exInt[0]] = effectManager.Create(m_map_eff_kinds[exInt[0]], UnityEngine.Object.Instantiate(m_map_eff_obj), GameObject.FindGameObjectWithTag("Map/EffectData").transform, false, position, new Vector3(loadData.m_effect_f[exInt[1], 1], loadData.m_effect_f[exInt[1], 1], 1f), 0, loadData.m_effect_i[exInt[1], 0], loadData.m_effect_f[exInt[1], 0], 0f, loadData.m_effect_b[exInt[1], 0], false, after_hide);
			m_map_eff_ids[exInt[0]] = exInt[1];
			if (loadData.m_effect_b[exInt[1], 1])
			{
				effectManager.EntryLayerManager(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]], loadData.m_effect_i[exInt[1], 1], loadData.m_effect_i[exInt[1], 2]);
			}
			// Reset so the next effect opcode loads its own asset.
			Map_EffPreLoaf_Reset();
			break;
		}
		case 2206:
			exInt[0] = (short)ReadEvent(2);
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.PlayWaiting(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]]);
			break;
		case 2207:
			exInt[0] = (short)ReadEvent(2);
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.PauseOn(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]]);
			break;
		case 2208:
			exInt[0] = (short)ReadEvent(2);
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.PauseOff(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]]);
			break;
		// Moves the effect to a cell centre over the scaled time operand as a coroutine; the
		// script does not wait for it.
		case 2209:
		{
			exInt[0] = (short)ReadEvent(2);
			exFloat[0] = GetReadEventFloatToShort(2);
			exInt[1] = (short)ReadEvent(2);
			exInt[2] = (short)ReadEvent(2);
			Vector2 pos = new Vector2(exInt[1] * 0.24f + 0.12f, exInt[2] * 0.24f * -1f - 0.12f);
			StartCoroutine(SingletonMonoBehaviour<SS6_EffectManager>.Instance.MovePositionAtCoroutine(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]], pos, exFloat[0]));
			break;
		}
		// Rewinds 4 bytes, the opcode and its slot, until the effect finishes.
		case 2210:
			exInt[0] = (short)ReadEvent(2);
			if (!SingletonMonoBehaviour<SS6_EffectManager>.Instance.PlayEndCheck(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]]))
			{
				m_readPosition[m_playingNumber] -= 4;
			}
			break;
		case 2211:
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.ChangeAction(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]], exInt[1]);
			break;
		// Offset in hundredths of a grid step, times 0.24.
		case 2213:
		{
			exInt[0] = (short)ReadEvent(2);
			Vector2 offset = new Vector2((short)ReadEvent(2) / 100f * 0.24f, (short)ReadEvent(2) / 100f * 0.24f);
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.ShiftPosition(m_map_eff_indexs[exInt[0]], m_map_eff_kinds[exInt[0]], offset);
			break;
		}
		case 2212:
			SingletonMonoBehaviour<LoadDataManager>.Instance.Map_PlayBGM(SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataIndex);
			break;
		case 2214:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.RequestChangeTitleScene();
			}
			break;
		}
		case 2215:
		{
			exInt[0] = ReadEvent(2);
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.Save_SetEnable(exInt[0]);
			}
			break;
		}
		case 2216:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				if (scene.Save_MainProc())
				{
					ReverseNowEvent(2);
				}
				else
				{
					scene.Save_Destroy();
				}
			}
			break;
		}
		case 2219:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.Save_SetBackHideFilterAlhpa(GetReadEventFloatToShort(2));
			}
			break;
		}
		case 2217:
			SingletonMonoBehaviour<SaveDataManager>.Instance.Quest_AllUpdate();
			break;
		case 2218:
		{
			MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
			if ((bool)scene)
			{
				scene.MapText_RequestProc(SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataIndex, true);
				scene.MenuText_ProcCheck();
			}
			break;
		}
		// Stores the check in exBool[9] and, when it passes, shows a two-option system message
		// with texts 520 to 522; 2221 holds while exBool[9] is set and the message is still open.
		case 2220:
			exBool[9] = Review.CheckCanReviewEvent();
			if (exBool[9])
			{
				SingletonMonoBehaviour<UIManager>.Instance.SysMes_Show(false, LocaleTextNames.GetLocaleText(520), 2, LocaleTextNames.GetLocaleText(521), LocaleTextNames.GetLocaleText(522), delegate
				{
					Review.RequestReview(true, true);
				});
			}
			break;
		case 2221:
			if (exBool[9] && SingletonMonoBehaviour<UIManager>.Instance.SysMes_CheckProc())
			{
				ReverseNowEvent(2);
			}
			break;
		// Jumps to the 1-byte block when the same check fails.
		case 2224:
			exInt[0] = (byte)ReadEvent(1);
			if (!Review.CheckCanReviewEvent())
			{
				ms_EV_JUMP(exInt[0], 0);
			}
			break;
		case 2222:
			SingletonMonoBehaviour<CharacterManager>.Instance.Effect_SetAllActive(true);
			break;
		case 2223:
			SingletonMonoBehaviour<CharacterManager>.Instance.Effect_SetAllActive(false);
			break;
		}
		return true;
	}

	private void Map_Effect_Initialize()
	{
		for (int i = 0; i < 30; i++)
		{
			m_map_eff_indexs[i] = -1;
			m_map_eff_ids[i] = -1;
			m_map_eff_kinds[i] = -1;
		}
		Map_EffPreLoaf_Reset();
	}

	/// <summary>
	/// Frees control slots and clears effect data. By default kind 21 slots survive and only kind
	/// 20 data is cleared; with false, every slot is freed and both kinds are cleared. Nothing is
	/// cleared when no slot was freed.
	/// </summary>
	public void Map_Effect_Destroy(bool _non_destroy_cancel = true)
	{
		LoadDataManager instance = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SS6_EffectManager instance2 = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		bool cleared = false;
		for (int i = 0; i < 30; i++)
		{
			if (m_map_eff_indexs[i] != -1)
			{
				if (_non_destroy_cancel && m_map_eff_kinds[i] == 21)
				{
					continue;
				}
				m_map_eff_indexs[i] = -1;
				m_map_eff_ids[i] = -1;
				cleared = true;
			}
		}
		if (cleared)
		{
			instance2.DataClear(20);
			if (!_non_destroy_cancel)
			{
				instance2.DataClear(21);
			}
		}
	}

	public int Map_Effect_SerachFreeCtrlIndex()
	{
		for (int i = 0; i < 30; i++)
		{
			if (m_map_eff_indexs[i] == -1)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Creates an instance of _eff_obj under _parent, or the Map/EffectData object by default,
	/// through SS6_EffectManager, and records its index, kind and id in the control slot. The
	/// position's z and the scale come from effect table row _eff_id; a layer entry is added when
	/// that row's second flag is set.
	/// </summary>
	public void Map_Effect_Create(GameObject _eff_obj, int _kind, int _ctrl_index, int _eff_id, Vector3 _pos, bool _after_hide, Transform _parent = null)
	{
		SS6_EffectManager instance = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		LoadDataManager instance2 = SingletonMonoBehaviour<LoadDataManager>.Instance;
		m_map_eff_kinds[_ctrl_index] = _kind;
		_pos.z = instance2.m_effect_f[_eff_id, 3];
		if (_parent == null)
		{
			_parent = GameObject.FindGameObjectWithTag("Map/EffectData").transform;
		}
		m_map_eff_indexs[_ctrl_index] = instance.Create(m_map_eff_kinds[_ctrl_index], UnityEngine.Object.Instantiate(_eff_obj), _parent, false, _pos, new Vector3(instance2.m_effect_f[_eff_id, 1], instance2.m_effect_f[_eff_id, 1], 1f), 0, instance2.m_effect_i[_eff_id, 0], instance2.m_effect_f[_eff_id, 0], 0f, instance2.m_effect_b[_eff_id, 0], false, _after_hide);
		m_map_eff_ids[_ctrl_index] = _eff_id;
		if (instance2.m_effect_b[_eff_id, 1])
		{
			instance.EntryLayerManager(m_map_eff_indexs[_ctrl_index], m_map_eff_kinds[_ctrl_index], instance2.m_effect_i[_eff_id, 1], instance2.m_effect_i[_eff_id, 2]);
		}
	}

	public void Map_Effect_Play(int _ctrl_index)
	{
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.PlayWaiting(m_map_eff_indexs[_ctrl_index], m_map_eff_kinds[_ctrl_index]);
	}

	/// <summary>
	/// True while the effect is still playing.
	/// </summary>
	public bool Map_Effect_EndWait(int _ctrl_index)
	{
		if (!SingletonMonoBehaviour<SS6_EffectManager>.Instance.PlayEndCheck(m_map_eff_indexs[_ctrl_index], m_map_eff_kinds[_ctrl_index]))
		{
			return true;
		}
		return false;
	}

	private void Talk_Initialize()
	{
		MessagePlayEventer = 0;
		m_mes_touch_hold_time = 0f;
		m_mes_touch_end_wait_time = 0f;
	}

	/// <summary>
	/// Reads input for an active message: a click or circle push asks for the next message, and
	/// holding touch or circle enables fast mode after 0.5 s. While the message waits, held fast
	/// mode passes only on the frame its 0.3 s counter rolls over, so it reaches MessageManager
	/// about once per 0.3 s. Fast mode cancels the next-message request. Returns true when no
	/// message is active.
	/// </summary>
	private bool Talk_MainProc()
	{
		MessageManager instance = SingletonMonoBehaviour<MessageManager>.Instance;
		if (!instance.CheckActive())
		{
			return true;
		}
		MultiTouchManager touchManager = SingletonMonoBehaviour<MultiTouchManager>.Instance;
		bool _mes_next = touchManager.CheckTouch(eTouch.Click);
		if (!_mes_next)
		{
			_mes_next = GamePadController.PUSH_CIRCLE_ONE();
		}
		bool _fast_mode = touchManager.CheckTouch(eTouch.Touch);
		if (!_fast_mode)
		{
			_fast_mode = GamePadController.PRESS_CIRCLE();
		}
		if (_fast_mode)
		{
			m_mes_touch_hold_time += Time.deltaTime;
			if (m_mes_touch_hold_time > 0.5f)
			{
				if (instance.CheckNowWaiting())
				{
					m_mes_touch_end_wait_time += Time.deltaTime;
					if (m_mes_touch_end_wait_time > 0.3f)
					{
						m_mes_touch_end_wait_time = 0f;
					}
					else
					{
						_fast_mode = false;
					}
				}
				else
				{
					m_mes_touch_end_wait_time = 0f;
				}
			}
			else
			{
				_fast_mode = false;
			}
		}
		else
		{
			m_mes_touch_hold_time = 0f;
			m_mes_touch_end_wait_time = 0f;
		}
		if (_fast_mode)
		{
			_mes_next = false;
		}
		return Talk_MainProc(instance, _mes_next, _fast_mode);
	}

	/// <summary>
	/// Always returns false, which makes MainProc report a busy message.
	/// </summary>
	private bool Talk_MainProc(MessageManager _mes, bool _mes_next, bool _fast_mode)
	{
		if (_mes_next)
		{
			_mes.RequestNextMessage();
		}
		_mes.SetFastMode(_fast_mode);
		_mes.DrawMessage();
		return false;
	}

	/// <summary>
	/// Opcodes 300 to 307; each ends the turn. 300 takes title and message string indexes and hides
	/// all characters first.
	/// </summary>
	private bool Talk_EventProc(int _event)
	{
		switch (_event)
		{
		case 300:
			SingletonMonoBehaviour<CharacterManager>.Instance.Player_Stop();
			Talk_Entry(-1, ReadEventString(), -1, -1, ReadEventString(), true);
			break;
		case 301:
		{
			SingletonMonoBehaviour<CharacterManager>.Instance.Player_Stop();
			exInt[0] = (short)ReadEvent(2);
			exInt[1] = (short)ReadEvent(2);
			exInt[2] = (short)ReadEvent(2);
			// Rewinds 8 bytes, the opcode and three operands, while the portrait effect preloads;
			// the message operand is not read until then.
			if (Talk_EffPreLoad(exInt[0], exInt[2]))
			{
				m_readPosition[m_playingNumber] -= 8;
			}
			else
			{
				Talk_Entry(exInt[0], string.Empty, exInt[1], exInt[2], ReadEventString(), false);
			}
			break;
		}
		case 302:
		{
			SingletonMonoBehaviour<CharacterManager>.Instance.Player_Stop();
			exInt[0] = (short)ReadEvent(2);
			// The title index is read now but resolved only on entry, because the preload retry
			// rewinds 10 bytes, the opcode and four operands.
			exInt[3] = GetEventStringLength();
			exInt[1] = (short)ReadEvent(2);
			exInt[2] = (short)ReadEvent(2);
			if (Talk_EffPreLoad(exInt[0], exInt[2]))
			{
				m_readPosition[m_playingNumber] -= 10;
			}
			else
			{
				Talk_Entry(exInt[0], ReadEventString_2(exInt[3]), exInt[1], exInt[2], ReadEventString(), false);
			}
			break;
		}
		// 303 and 304 wait, rewinding 6 bytes, while that character is still busy, then fade it in
		// or out.
		case 303:
		{
			MessageManager mes = SingletonMonoBehaviour<MessageManager>.Instance;
			exInt[0] = (short)ReadEvent(2);
			exFloat[0] = GetReadEventFloatToShort(2);
			if (mes.Chara_CheckNowProc(exInt[0]))
			{
				m_readPosition[m_playingNumber] -= 6;
			}
			else
			{
				mes.Chara_Fade(true, exInt[0], exFloat[0]);
			}
			break;
		}
		case 304:
		{
			MessageManager mes = SingletonMonoBehaviour<MessageManager>.Instance;
			exInt[0] = (short)ReadEvent(2);
			exFloat[0] = GetReadEventFloatToShort(2);
			if (mes.Chara_CheckNowProc(exInt[0]))
			{
				m_readPosition[m_playingNumber] -= 6;
			}
			else
			{
				mes.Chara_Fade(false, exInt[0], exFloat[0]);
			}
			break;
		}
		case 305:
		{
			MessageManager mes = SingletonMonoBehaviour<MessageManager>.Instance;
			mes.Chara_Shake((short)ReadEvent(2), GetReadEventFloatToShort(2));
			break;
		}
		case 306:
		{
			MessageManager mes = SingletonMonoBehaviour<MessageManager>.Instance;
			mes.Window_SetActive_CharaFade(true, GetReadEventFloatToShort(2));
			break;
		}
		case 307:
		{
			MessageManager mes = SingletonMonoBehaviour<MessageManager>.Instance;
			mes.Window_SetActive_CharaFade(false, GetReadEventFloatToShort(2));
			break;
		}
		}
		return true;
	}

	/// <summary>
	/// Negative ids need no preload; otherwise a true result from MessageManager makes the opcode
	/// retry.
	/// </summary>
	private bool Talk_EffPreLoad(int _id, int _pos)
	{
		if (_id < 0)
		{
			return false;
		}
		return SingletonMonoBehaviour<MessageManager>.Instance.Chara_EffPreLoad(SingletonMonoBehaviour<LoadDataManager>.Instance.m_talk_s[_id, 1], _id, _pos);
	}

	/// <summary>
	/// Records the calling slot in MessagePlayEventer so PlayAll pauses it while the message shows.
	/// With an id, an empty title falls back to m_talk_s[id, 0] and the portrait is entered.
	/// English text is re-wrapped with type 0 first.
	/// </summary>
	private void Talk_Entry(int _id, string _title, int _ac, int _pos, string _mes, bool _chara_all_destryoy)
	{
		MessageManager instance = SingletonMonoBehaviour<MessageManager>.Instance;
		MessagePlayEventer = m_playingNumber;
		if (_chara_all_destryoy)
		{
			instance.Chara_Hide();
		}
		if (_id >= 0)
		{
			if (string.IsNullOrEmpty(_title))
			{
				_title = SingletonMonoBehaviour<LoadDataManager>.Instance.m_talk_s[_id, 0];
			}
			instance.Chara_EntryData(_id, _pos, _ac);
		}
		if (SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.EN)
		{
			_mes = EnglishLineFeedConverter_2(0, _mes);
		}
		instance.SetMessage(_title, _mes);
	}

	/// <summary>
	/// Ignored while a character-event sequence runs, so the map UI stays as that sequence set it.
	/// </summary>
	public void Talk_RequestMapUISetActive(bool _active)
	{
		if (Chara_CheckCharaEventNowProc())
		{
			return;
		}
		MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
		if ((bool)scene)
		{
			if (_active)
			{
				scene.UI_RequestShowProc();
			}
			else
			{
				scene.UI_RequestHideProc();
			}
		}
	}

	/// <summary>
	/// Re-wraps English message text in its markup codes: each character is measured with
	/// MessageManager.GetTextWidth, lines break at 900 width units, lines are grouped into pages
	/// and italic runs that cross a break are repaired. Stages: normalise markup, build flowing and
	/// paged versions sentence by sentence, turn inserted breaks into %r, split pages every third
	/// break (not for type 1), tidy codes, then fix italics.
	/// </summary>
	private string EnglishLineFeedConverter_2(int _type, string _mes)
	{
		MessageManager instance = SingletonMonoBehaviour<MessageManager>.Instance;
		instance.CheckTextCtrlAlive();
		FastString token = new FastString(16);
		FastString word = new FastString(256);
		FastString pageWord = new FastString(256);
		FastString lineText = new FastString(2048);
		FastString pageText = new FastString(2048);
		FastString result = new FastString(2048);
		FastString text = new FastString(2048);
		int index = 0;
		int width;
		int prevLineWidth = 0;
		int lineWidth = 0;
		int pageLineWidth = 0;
		int lineCount = 0;
		int pageLineCount = 0;
		int wordWidth = 0;
		int pageWordWidth = 0;
		int spaceWidth = (int)instance.GetTextWidth(" ");
		bool isIndent = false;
		bool isSentenceJoined = false;
		token.Clear();
		word.Clear();
		pageWord.Clear();
		lineText.Clear();
		pageText.Clear();
		result.Clear();
		text.Set(_mes);
		// Adds the %M marker after sentence-ending punctuation followed by a space or a %w%c code,
		// and turns the spaces in ", ", "Mr. " and "Ms. " into %s so they count as width but never
		// serve as break points.
		text.Replace("%S%w%c\u3000%F", "%S%w%c%F");
		text.Replace("%w%c%S\u3000", "%w%c%S");
		text.Replace("%r", " ");
		text.Replace(" %w ", " %w");
		text.Replace(", ", ",%s");
		text.Replace("Mr. ", "Mr.%s");
		text.Replace("Ms. ", "Ms.%s");
		text.Replace("... ", "...%M");
		text.Replace(". ", ".%M");
		text.Replace("! ", "!%M");
		text.Replace("? ", "?%M");
		text.Replace("...%w%c", "...%M%w%c");
		text.Replace(".%w%c", ".%M%w%c");
		text.Replace("!%w%c", "!%M%w%c");
		text.Replace("?%w%c", "?%M%w%c");
		// A final %M closes the last sentence; the next two lines drop it again when it follows %F
		// or %w.
		text.Append("%M");
		text.Replace("%F%M", "%F");
		text.Replace("%w%M", "%w");
		text.Replace("  ", " ");
		// %L becomes an ordinary %r line break.
		text.Replace("%L", "%r");
		// Walks the text one character at a time. Plain characters gather into word (flowing
		// version) and pageWord (paged version) with their widths; a space or a % code ends the
		// word and decides where it goes.
		for (index = 0; index < text.Length(); index++)
		{
			token.Set(text.Substring(index, 1));
			if (!token.Equals("%") && !token.Equals(" "))
			{
				// A tag in angle brackets is copied whole with zero width; an unclosed '<' is
				// skipped.
				if (token.Equals("<"))
				{
					int closeIndex = text.IndexOf(">", index);
					if (closeIndex < 0)
					{
						continue;
					}
					token.Append(text.Substring(index + 1, closeIndex - index));
					index += closeIndex - index;
					word.Append(token);
					pageWord.Append(token);
					continue;
				}
				width = (int)instance.GetTextWidth(token.ToString());
				word.Append(token);
				wordWidth += width;
				pageWord.Append(token);
				pageWordWidth += width;
				continue;
			}
			prevLineWidth = lineWidth;
			string nextChar = text.Substring(index + 1, 1);
			// %s adds a space width but stays inside the word.
			if (token.Equals("%") && nextChar.Equals("s"))
			{
				index++;
				width = spaceWidth;
				wordWidth += width;
				pageWordWidth += width;
				word.Append(token);
				word.Append(nextChar);
				pageWord.Append(token);
				pageWord.Append(nextChar);
				continue;
			}
			// %j resets both widths without breaking the line.
			if (token.Equals("%") && nextChar.Equals("j"))
			{
				index++;
				lineWidth = 0;
				pageLineWidth = 0;
				word.Append(token);
				word.Append(nextChar);
				pageWord.Append(token);
				pageWord.Append(nextChar);
				continue;
			}
			// After a sentence was joined to the previous line, its %M turns into a plain space
			// inside the word.
			if (isSentenceJoined && token.Equals("%") && nextChar.Equals("M"))
			{
				index++;
				width = spaceWidth;
				wordWidth += width;
				pageWordWidth += width;
				word.Append(" ");
				pageWord.Append(" ");
				continue;
			}
			if (token.Equals(" "))
			{
				lineWidth += spaceWidth;
				pageLineWidth += spaceWidth;
			}
			lineWidth += wordWidth;
			pageLineWidth += pageWordWidth;
			// Passing 900 inserts a soft break %R before the word and starts the new line with the
			// word's width; %h follows when an indent was seen.
			if (lineWidth >= 900)
			{
				lineCount++;
				lineText.Append("%R");
				lineWidth = wordWidth;
				if (isIndent)
				{
					lineText.Append("%h");
				}
				isSentenceJoined = false;
			}
			// The paged version wraps on its own width in the same way.
			if (pageLineWidth >= 900)
			{
				pageText.Append("%R");
				pageLineWidth = pageWordWidth;
				if (isIndent)
				{
					pageText.Append("%h");
				}
			}
			if (token.Equals("%"))
			{
				// An explicit %R becomes %C, a page code, and resets the line.
				if (nextChar.Equals("R"))
				{
					token.Append("C");
					index++;
					lineWidth = 0;
					pageLineWidth = 0;
					isSentenceJoined = false;
					if (isIndent)
					{
						token.Append("%h");
					}
				}
				else if (nextChar.Equals("h"))
				{
					// %h turns the indent on until the next %c.
					isIndent = true;
					token.Append(nextChar);
					index++;
				}
				else if (nextChar.Equals("M"))
				{
					// A sentence ends. The paged version is taken when the total lines reach 2,
					// except a first sentence of 2 lines or fewer, or 1 line after 1. Example: 1
					// previous line plus 2 new gives 3, so pageText is appended to result after a
					// %c when result already has text; 0 plus 2 stays flowing.
					isSentenceJoined = false;
					token.Clear();
					index++;
					int prevPageLineCount = pageLineCount;
					pageLineCount += lineCount;
					if (pageLineCount >= 2 && ((prevPageLineCount != 0 || lineCount > 2) && (prevPageLineCount != 1 || lineCount > 1)))
					{
						pageText.Append(pageWord);
						word.Clear();
						wordWidth = 0;
						pageWord.Clear();
						pageWordWidth = 0;
						if (!result.Equals(string.Empty))
						{
							result.Append("%c");
						}
						result.Append(pageText);
						lineWidth = pageLineWidth;
						pageLineWidth = 0;
						pageLineCount = lineCount;
						lineCount = 0;
						if (isIndent)
						{
							token.Append("%h");
						}
					}
					else
					{
						// Otherwise the flowing version is kept unless the word carries
						// punctuation and the line passed 800; then the sentence is joined, the
						// line width rolled back and pageText gets a %w%c code.
						if ((word.IndexOf(".") < 0 && word.IndexOf(",") < 0 && word.IndexOf("!") < 0 && word.IndexOf("?") < 0) || lineWidth <= 800)
						{
							lineText.Append(word);
							word.Clear();
							wordWidth = 0;
							pageWord.Clear();
							pageWordWidth = 0;
							result.Append(lineText);
							pageLineWidth = 0;
							token.Set(" ");
						}
						else
						{
							isSentenceJoined = true;
							lineWidth = prevLineWidth;
							wordWidth += spaceWidth;
							word.Append(" ");
							if (!pageText.Equals(string.Empty))
							{
								pageText.Append(pageWord);
								pageText.Append("%w%c");
							}
							pageLineWidth = 0;
							pageWord.Clear();
							pageWordWidth = 0;
							continue;
						}
					}
					result.Append(token);
					token.Clear();
					lineText.Clear();
					pageText.Clear();
				}
				else if (nextChar.Equals("i"))
				{
					// %ie is copied as is; %is is copied through the first ':' that is followed by
					// 'f', forming the italic start code.
					token.Append(nextChar);
					index++;
					nextChar = text.Substring(index + 1, 1);
					if (nextChar.Equals("e"))
					{
						token.Append(nextChar);
						index++;
					}
					else if (nextChar.Equals("s"))
					{
						token.Append(nextChar);
						while (true)
						{
							index++;
							nextChar = text.Substring(index + 1, 1);
							token.Append(nextChar);
							if (nextChar.Equals(":"))
							{
								index++;
								nextChar = text.Substring(index + 1, 1);
								token.Append(nextChar);
								if (nextChar.Equals("f"))
								{
									index++;
									break;
								}
							}
						}
					}
				}
				else
				{
					token.Append(nextChar);
					index++;
					// %r counts a line; %c resets widths, line counts and the indent.
					if (nextChar.Equals("r"))
					{
						lineWidth = 0;
						pageLineWidth = 0;
						lineCount++;
						isSentenceJoined = false;
					}
					else if (nextChar.Equals("c"))
					{
						lineWidth = 0;
						pageLineWidth = 0;
						isIndent = false;
						pageLineCount = 0;
						lineCount = 0;
						isSentenceJoined = false;
					}
				}
			}
			// The finished word and its code go into both versions before the word buffers are
			// emptied.
			lineText.Append(word);
			lineText.Append(token);
			pageText.Append(pageWord);
			pageText.Append(token);
			word.Clear();
			wordWidth = 0;
			pageWord.Clear();
			pageWordWidth = 0;
		}
		// The last word is placed the same way: a break is added if it overflows, then the paged
		// or flowing version is chosen by the same rule as at %M.
		lineWidth += wordWidth;
		if (!word.Equals(" ") && lineWidth >= 900 && !lineText.Equals(string.Empty))
		{
			lineText.Append("%r");
			lineCount++;
		}
		if (!word.Equals(string.Empty))
		{
			lineText.Append(word);
		}
		if (!pageWord.Equals(string.Empty))
		{
			pageText.Append(pageWord);
		}
		int lastPageLineCount = pageLineCount;
		pageLineCount += lineCount;
		if (pageLineCount >= 2 && ((lastPageLineCount != 0 || lineCount > 2) && (lastPageLineCount != 1 || lineCount > 1)))
		{
			if (!result.Equals(string.Empty))
			{
				result.Append("%c");
			}
			if (!pageText.Equals(string.Empty))
			{
				result.Append(pageText);
			}
		}
		else if (!lineText.Equals(string.Empty))
		{
			if (!result.Equals(string.Empty))
			{
				result.Append(" ");
			}
			result.Append(lineText);
		}
		text.Set(result);
		// Soft breaks after sentence-ending punctuation become %w%c, all others become %r.
		text.Replace(". %R", ".%w%c");
		text.Replace(".%R", ".%w%c");
		text.Replace("! %R", "!%w%c");
		text.Replace("!%R", "!%w%c");
		text.Replace("? %R", "?%w%c");
		text.Replace("?%R", "?%w%c");
		text.Replace("%R", "%r");
		// Type 1 stops here with %C turned into %r and a trailing %r added.
		if (_type == 1)
		{
			text.Replace("%C", "%r");
			text.Append("%r");
			return text.ToString();
		}
		// A %C is appended as a sentinel, then breaks are counted from pageStart and every third
		// %r or %C forces a page split.
		text.Append("%C");
		int pageStart = 0;
		int searchIndex = 0;
		int breakIndex = 0;
		int lineBreakIndex = 0;
		int pageBreakIndex = 0;
		int nextPageIndex = -1;
		int nextClearIndex = -1;
		int breakCount = 0;
		string head = string.Empty;
		string body = string.Empty;
		string tail = string.Empty;
		try
		{
			for (index = 0; index < text.Length(); index++)
			{
				if (searchIndex >= text.Length())
				{
					break;
				}
				lineBreakIndex = text.IndexOf("%r", searchIndex);
				pageBreakIndex = text.IndexOf("%C", searchIndex);
				if (lineBreakIndex > text.Length())
				{
					lineBreakIndex = -1;
				}
				if (pageBreakIndex > text.Length())
				{
					pageBreakIndex = -1;
				}
				if (lineBreakIndex >= 0 || pageBreakIndex >= 0)
				{
					if (lineBreakIndex < 0)
					{
						breakIndex = pageBreakIndex;
					}
					else if (pageBreakIndex < 0)
					{
						breakIndex = lineBreakIndex;
					}
					else if (lineBreakIndex < pageBreakIndex)
					{
						breakIndex = lineBreakIndex;
					}
					else
					{
						breakIndex = pageBreakIndex;
					}
				}
				// breakCount counts each break found; the third one triggers a split and resets it
				// to zero.
				breakCount++;
				if (breakCount >= 3)
				{
					breakCount = 0;
					nextPageIndex = text.IndexOf("%C", pageStart);
					nextClearIndex = text.IndexOf("%c", pageStart);
					if (nextPageIndex > text.Length())
					{
						nextPageIndex = -1;
					}
					if (nextClearIndex > text.Length())
					{
						nextClearIndex = -1;
					}
					// A %C or %c already before the third break ends the page there instead of
					// adding one.
					if (nextPageIndex >= 0 && nextPageIndex < breakIndex && breakIndex == lineBreakIndex)
					{
						head = text.Substring(0, pageStart);
						body = text.Substring(pageStart, nextPageIndex - pageStart);
						tail = text.Substring(nextPageIndex, text.Length() - nextPageIndex);
						body.Replace("%C", "%r");
						text.Set(head);
						text.Append(body);
						text.Append(tail);
						pageStart = nextPageIndex + 2;
						searchIndex = pageStart;
						continue;
					}
					if (nextClearIndex >= 0 && nextClearIndex < breakIndex && breakIndex == lineBreakIndex)
					{
						head = text.Substring(0, pageStart);
						body = text.Substring(pageStart, nextClearIndex - pageStart);
						tail = text.Substring(nextClearIndex, text.Length() - nextClearIndex);
						body.Replace("%C", "%r");
						text.Set(head);
						text.Append(body);
						text.Append(tail);
						pageStart = nextClearIndex + 2;
						searchIndex = pageStart;
						continue;
					}
					// With no earlier page code, %C is inserted at the third break; the loop stops
					// once no break is left.
					head = text.Substring(0, pageStart);
					body = text.Substring(pageStart, breakIndex - pageStart);
					tail = text.Substring(breakIndex, text.Length() - breakIndex);
					body.Replace("%C", "%r");
					text.Set(head);
					text.Append(body);
					text.Append("%C");
					text.Append(tail);
					pageStart = breakIndex + 2;
					searchIndex = pageStart;
					if (lineBreakIndex < 0 && pageBreakIndex < 0)
					{
						break;
					}
				}
				else
				{
					// Fewer than three breaks so far: the search resumes past this one.
					searchIndex = breakIndex + 2;
				}
			}
		}
		catch
		{
		}
		// Protected spaces become real spaces, doubled spaces after punctuation collapse, %c and
		// %C both become %w%c, and the later lines merge repeated %w and %c pairs.
		text.Replace(".%s", ". ");
		text.Replace(",%s", ", ");
		text.Replace("!%s", "! ");
		text.Replace("?%s", "? ");
		text.Replace("...%s", "... ");
		text.Replace("%s", " ");
		text.Replace("%j", " ");
		text.Replace(".  ", ". ");
		text.Replace(",  ", ", ");
		text.Replace("!  ", "! ");
		text.Replace("?  ", "? ");
		text.Replace("...  ", "... ");
		text.Replace("%%", "%");
		text.Replace("%F%C", "%F");
		text.Replace("%FC", "%F");
		text.Replace("%c", "%w%c");
		text.Replace("%C", "%w%c");
		text.Replace("%w%c%w%c", "%w%c");
		text.Replace("%w%w%c", "%w%c");
		text.Replace("%w%F%w%c", "%w%F");
		text.Replace("%w%c%w%F", "%w%F");
		text.Replace("%w%c%F", "%w%F");
		text.Replace("%w%w", "%w");
		text.Replace("%w%c%w%c", "%w%c");
		text.Replace("%w%r%w%c", "%w%c");
		text.Replace("%w%w", "%w");
		text.Replace("%w%c%w", "%w%c");
		text.Replace("%r ", "%r");
		text.Replace("%c ", "%c");
		text.Replace("%c%r", "%c");
		int textLength = text.Length();
		// A trailing %c and then a trailing %w are trimmed.
		if (textLength > 2)
		{
			if (text.EndsWith("%c"))
			{
				text.Set(text.Substring(0, text.Length() - 2));
			}
			if (text.EndsWith("%w"))
			{
				text.Set(text.Substring(0, text.Length() - 2));
			}
		}
		textLength = text.Length();
		// A text ending in a bare %F gets %w%F; the replace then folds the doubled code into one
		// %w%F.
		if (textLength > 4 && text.EndsWith("%F") && !text.EndsWith("%w%F"))
		{
			text.Append("%w%F");
			text.Replace("%F%w%F", "%w%F");
		}
		// %N is removed together with a following %w, %w%c, " %w" or %h%w.
		text.Replace("%N%w%c", string.Empty);
		text.Replace("%N%w", string.Empty);
		text.Replace("%N %w", string.Empty);
		text.Replace("%N%h%w", string.Empty);
		text.Replace("%cisc:", "%c%isc:");
		// For each italic start whose %ie lies past the next %c or %F, the start code is copied
		// just after that break and %ie is inserted at the first % after the last space or
		// punctuation before it.
		int italicStart = text.IndexOf("%is");
		int clearIndex = -1;
		int endPageIndex = -1;
		int insertIndex = 0;
		while (italicStart != -1)
		{
			clearIndex = text.IndexOf("%c", italicStart);
			endPageIndex = text.IndexOf("%F", italicStart);
			int italicEnd = text.IndexOf("%ie", italicStart);
			if (clearIndex == -1 && endPageIndex == -1)
			{
				break;
			}
			if (italicEnd == -1)
			{
				break;
			}
			if (!(clearIndex < italicEnd) && !(endPageIndex < italicEnd))
			{
				italicStart = text.IndexOf("%is", italicStart + 1);
				continue;
			}
			word.Clear();
			index = 0;
			while (true)
			{
				// Copies the start code through its first 'f'.
				string letter = text.Substring(italicStart + index, 1);
				word.Append(letter);
				if (letter.Equals("f"))
				{
					break;
				}
				index++;
			}
			// Of the two breaks the nearer is used, or the later one when they are within 2
			// characters: %c at 40 and %F at 41 use 41, at 40 and 60 use 40.
			insertIndex = ((clearIndex != -1) ? ((endPageIndex != -1) ? ((!(Mathf.Abs(clearIndex - endPageIndex) <= 2)) ? Mathf.Min(clearIndex, endPageIndex) : Mathf.Max(clearIndex, endPageIndex)) : clearIndex) : endPageIndex);
			head = text.Substring(0, insertIndex + 2);
			tail = text.Substring(insertIndex + 2, text.Length() - (insertIndex + 2));
			text.Set(head);
			text.Append(word);
			text.Append(tail);
			// Finds the last space, ellipsis or punctuation before the break to place the closing
			// code.
			int spaceIndex = text.LastIndexOf(" ", insertIndex);
			int ellipsisIndex = text.LastIndexOf("...", insertIndex);
			int periodIndex = text.LastIndexOf(".", insertIndex);
			int exclamationIndex = text.LastIndexOf("!", insertIndex);
			int questionIndex = text.LastIndexOf("?", insertIndex);
			insertIndex = Mathf.Max(spaceIndex, ellipsisIndex, periodIndex, exclamationIndex, questionIndex);
			if (insertIndex != -1)
			{
				insertIndex = text.IndexOf("%", insertIndex);
				if (insertIndex != -1)
				{
					head = text.Substring(0, insertIndex);
					tail = text.Substring(insertIndex, text.Length() - insertIndex);
					text.Set(head);
					text.Append("%ie");
					text.Append(tail);
				}
			}
			// The search resumes at the next start code beyond the one found from the insertion
			// point.
			italicStart = insertIndex;
			italicStart = text.IndexOf("%is", italicStart);
			italicStart = text.IndexOf("%is", italicStart + 1);
		}
		return text.ToString();
	}
}
