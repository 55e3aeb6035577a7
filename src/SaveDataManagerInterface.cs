/*
 * Abstract singleton base that moves a subclass's data through a byte buffer into numbered files.
 * SaveLoadProc gets the size from the subclass and allocates the buffer; on load it reads and
 * decodes the protected file. It then calls DataReadWrite to fill the buffer or read from it, and
 * on save encodes and writes the result. File 0 is shared; higher numbers are private slots. The
 * SaveDataWriteRead helpers pack arrays one after another and return the next offset, so
 * DataReadWrite implementations can chain them.
 */
using UnityEngine;

public abstract class SaveDataManagerInterface<T> : SingletonMonoBehaviour<T>
	where T : SingletonMonoBehaviour<T> {
	protected const int			INT_SIZE				= 4;
	protected const int			SHORT_SIZE				= 2;
	protected const int			BYTE_SIZE				= 1;

	//------------------------------------------------
	protected byte[]			m_last_save_buf		= null;
	protected int				m_last_save_fileNumber;
	protected string			m_last_save_filename;
	//------------------------------------------------
	/// セーブデータのサイズ取得 仮想関数
	protected abstract int GetSaveDataSize(bool _isSave, int _fileNumber);
	/// セーブデータのセーブ・ロード処理 仮想関数
	protected abstract void DataReadWrite(bool _isSave, int _fileNumber, byte[] _buffer);
	/// 仮想関数ここから
	/// 指定番号ののデータをセーブデータとして記憶する為の創造
	public abstract void SlotDataCreate(int _index);
	/// 指定番号のデータをセーブデータとして忘却する為の破棄処理
	public abstract void SlotDataDestroy(int _index);

	protected SaveDataManagerInterface(){}
	//------------------------------------------------------------
	/// セーブデータ ファイル名構築
	protected string CreateSaveDataFileName(int _fileNumber) {
		// Private names come from the shared Util.UtilFS builder, so 3 gives "SD_PRIVATE_3".
		if ( _fileNumber == 0 ) {
			return "SD_SHARE";
		} else {
			Util.UtilFS.Set( "SD_PRIVATE_");
			Util.UtilFS.Append( _fileNumber);
		}
		return Util.UtilFS.ToString();
	}
	//------------------------------------------------------------
	/// セーブデータの有無確認
	public bool CheckSaveDataExists( int _fileNumber) {
		return Util.CheckDataFileExists( CreateSaveDataFileName( _fileNumber));
	}

	/// 指定番号ののデータのセーブ・ロード処理
	/// ロードしたくないときはfalse
	public virtual bool SaveLoadProc(bool _is_save, int _fileNumber, bool _writeCanselMode=false) {
		// SlotDataCreate runs first so a private slot has storage before its size is asked for.
		if (_is_save == true && _fileNumber > 0) {
			// 新規作成する場合はセーブデータ用変数にデータ領域を割り振る
			SlotDataCreate(_fileNumber);
		}
		int size = GetSaveDataSize( _is_save, _fileNumber);
		// A size of zero or less aborts before any file is touched.
		if ( size <= 0 ) {
			return false;
		}

		byte[] buffer = new byte[ size];
		string filename = CreateSaveDataFileName(_fileNumber);

		// 新規作成でなければセーブファイルを読み込む
		if ( !_is_save && Util.CheckDataFileExists( filename)) {
			int contents_size = size;
			// The stored file can be longer than its contents, so the buffer is grown to the
			// protected length before the whole file is read.
			int protect_size = Util.Save_ConvertProtectSaveLength( contents_size);
			if ( contents_size != protect_size) {
				System.Array.Resize( ref buffer, protect_size);
			}
			if ( !Util.LoadDataFile( filename, buffer, false)) {
				// ロード失敗
				return false;
			}

			// 改ざんチェック
			byte[] dec_bytes = Util.Save_DecodeProtectBytes( buffer, contents_size);

			// A null result means the check failed; otherwise the decoded bytes replace the
			// buffer.
			if ( dec_bytes == null) { // 改ざん有り
				return false;
			}

			buffer = dec_bytes;
		}

		DataReadWrite(_is_save, _fileNumber, buffer);

		if ( _is_save) {
			// These are recorded before the write, so they stay set even when writing fails.
			m_last_save_filename = filename;
			m_last_save_fileNumber = _fileNumber;
			// In this mode the raw, unencoded buffer is kept in m_last_save_buf and no file is
			// written.
			if ( _writeCanselMode) {
				m_last_save_buf = buffer;
			} else {
				buffer = Util.Save_EncodeProtectBytes( buffer);
				// セーブファイルを作成
				if ( !Util.SaveDataFile( filename, buffer)) {
					// セーブ失敗
					return false;
				}
			}
		}

		buffer = null;

		return true;
	}

	//------------------------------------------------------------
	//! 全セーブデータの削除
	public void DeleteSaveDataAll(
		bool 	_isShareDataDelete,
		bool 	_isPrivateDataDelete,
		bool 	_isPrivateDataAllDelete,
		int 	_fileNumber) {

		// The shared file is deleted if asked. Private files are deleted only when
		// _isPrivateDataDelete is set, and then either slots 1 to 4 or just _fileNumber.
		if( _isShareDataDelete == true) {
			DeleteSaveData( 0);
		}

		if( _isPrivateDataDelete == false) {
			return;
		}

		if( _isPrivateDataAllDelete == true) {
			for( int i=0; i<4; ++i) {
				DeleteSaveData( 1+i);
			}
		} else {
			DeleteSaveData( _fileNumber);
		}
	}

	//! 指定した番号のセーブデータの削除
	public void DeleteSaveData(	int _fileNumber) {
		Util.DeleteDataFile( CreateSaveDataFileName(_fileNumber));
		// Only private slots have slot data to release.
		if (_fileNumber > 0) {
			SlotDataDestroy(_fileNumber);
		}
	}

	//====================================================================
	// バイト配列に保存処理
	protected int SaveDataWriteReadInt(
		bool _isSave, int[] _data, int _data_size, byte[] _buffer, int _data_count=0) {

		// Each helper handles _data_size elements in order from offset _data_count and returns the
		// offset after the last one; writing 3 ints at offset 10 uses bytes 10 to 21 and returns
		// 22. Load must call the helpers in the same order and sizes as save, and GetSaveDataSize
		// must cover every byte.
		int count = _data_count;
		if(_isSave) {
			for(int i=0; i<_data_size; ++i) {
				Util.ConnectWrite( _data[i], _buffer, count, INT_SIZE);
				count += INT_SIZE;
			}
		} else {
			for(int i=0; i<_data_size; ++i) {
				_data[i] = Util.ConnectRead( _buffer, count, INT_SIZE);
				count += INT_SIZE;
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadInt(
		bool _isSave, int[,] _data, int _front_index, int _data_size, byte[] _buffer, int _data_count=0) {

		// Only row _front_index of the 2D array is processed.
		int count = _data_count;
		if(_isSave) {
			for(int i=0; i<_data_size; ++i) {
				Util.ConnectWrite( _data[_front_index,i], _buffer, count, INT_SIZE);
				count += INT_SIZE;
			}
		} else {
			for(int i=0; i<_data_size; ++i) {
				_data[_front_index,i] = Util.ConnectRead( _buffer, count, INT_SIZE);
				count += INT_SIZE;
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadShort(
		bool _isSave, short[] _data, int _data_size, byte[] _buffer, int _data_count = 0) {

		int count = _data_count;
		if (_isSave) {
			for (int i = 0; i < _data_size; ++i) {
				Util.ConnectWrite(_data[i], _buffer, count, SHORT_SIZE);
				count += SHORT_SIZE;
			}
		} else {
			for (int i = 0; i < _data_size; ++i) {
				_data[i] = (short)Util.ConnectRead(_buffer, count, SHORT_SIZE);
				count += SHORT_SIZE;
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadShort(
		bool _isSave, short[,] _data, int _front_index, int _data_size, byte[] _buffer, int _data_count=0) {
		int count = _data_count;
		if (_isSave) {
			for (int i = 0; i < _data_size; ++i) {
				Util.ConnectWrite(_data[_front_index, i], _buffer, count, SHORT_SIZE);
				count += SHORT_SIZE;
			}
		} else {
			for (int i = 0; i < _data_size; ++i) {
				_data[_front_index, i] = (short)Util.ConnectRead(_buffer, count, SHORT_SIZE);
				count += SHORT_SIZE;
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadShort(
		bool _isSave, short[,,] _data, int _size_1, int _size_2, int _size_3, byte[] _buffer, int _data_count=0) {
		int count = _data_count;

		// Elements go in i, j, x order, with x varying fastest.
		if(_isSave) {
			for( int i=0; i<_size_1; ++i) {
				for( int j = 0; j < _size_2; ++j) {
					for (int x = 0; x < _size_3; ++x) {
						Util.ConnectWrite(_data[i, j, x], _buffer, count, SHORT_SIZE);
						count += SHORT_SIZE;
					}
				}
			}
		} else {
			for( int i=0; i<_size_1; ++i) {
				for( int j = 0; j < _size_2; ++j) {
					for (int x = 0; x < _size_3; ++x) {
						_data[i,j,x] = (short)Util.ConnectRead( _buffer, count, SHORT_SIZE);
						count += SHORT_SIZE;
					}
				}
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadByte(
			bool _isSave, byte[] _data, int _data_size, byte[] _buffer, int _data_count=0) {
		int count = _data_count;
		if(_isSave) {
			for(int i=0; i<_data_size; ++i) {
				Util.ConnectWrite( _data[i], _buffer, count, BYTE_SIZE);
				count += BYTE_SIZE;
			}
		} else {
			for(int i=0; i<_data_size; ++i) {
				_data[i] = (byte)Util.ConnectRead( _buffer, count, BYTE_SIZE);
				count += BYTE_SIZE;
			}
		}
		return count;
	}

	protected int SaveDataWriteReadByte(
		bool _isSave, byte[,] _data, int _front_index, int _data_size, byte[] _buffer, int _data_count=0) {

		int count = _data_count;
		if(_isSave) {
			for(int i=0; i<_data_size; ++i) {
				Util.ConnectWrite( _data[_front_index,i], _buffer, count, BYTE_SIZE);
				count += BYTE_SIZE;
			}
		} else {
			for(int i=0; i<_data_size; ++i) {
				_data[_front_index,i] = (byte)Util.ConnectRead( _buffer, count, BYTE_SIZE);
				count += BYTE_SIZE;
			}
		}
		return count;
	}

	// バイト配列に保存処理
	protected int SaveDataWriteReadString(
		bool _isSave, string[] _data, int _data_size, byte[] _buffer, int _data_count=0) {

		int count = _data_count;
		if(_isSave) {
			for(int i=0; i<_data_size; ++i) {
				// A write advances by the count ConnectWriteString returns, and a load by
				// GetStringByteLength of the string read; the two must agree for later fields to
				// line up.
				count += Util.ConnectWriteString( _data[i], _buffer, count);
			}
		} else {
			for(int i=0; i<_data_size; ++i) {
				_data[i] = Util.ConnectReadString( _buffer, count);
				count += Util.GetStringByteLength(_data[i]);
			}
		}
		return count;
	}
}
