/*
 * Drives a turn-order strip of player and enemy icons laid out in guide slots, with players first
 * and enemies after them in one shared guide array. Awake snaps each icon to its own slot, sizes
 * the shared score buffer and hides the canvas. Each alignment request resets the buffer and hides
 * every icon, then writes a speed or action-order score for each living unit. It then ranks units
 * by repeatedly taking the highest remaining score, and starts a coroutine that slides and resizes
 * that unit's icon into the guide slot for its rank. ActionViewController is a separate
 * text-and-icon view whose playing flag is set and cleared by callers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Fades its text, icon and outline together and keeps a playing flag that only RequestPlaying sets
/// and RequestFinish clears.
/// </summary>
public class ActionViewController : MonoBehaviour
{
    [SerializeField] public UnityEngine.UI.Text m_selfText = null;
    [SerializeField] public UnityEngine.UI.RawImage m_selfIcon = null;
    [SerializeField] private CircleOutline m_outline = null;

    private bool m_playing = false;

    public ActionViewController()
    {

    }

    public void SetAlpha(float _alpha)
    {
        m_selfText.SetAlpha(_alpha);
        m_selfIcon.SetAlpha(_alpha);
        m_outline.m_EffectColor.a = _alpha;
    }

    public void RequestFinish()
    {
        // After finishing, CheckPlaying returns false, the object is inactive and its text and
        // texture are emptied.
        m_playing = false;
        gameObject.SetActive(false);
        m_selfText.text = string.Empty;
        m_selfIcon.texture = null;
    }

    public void RequestPlaying()
    {
        m_playing = true;
    }

    public bool CheckPlaying()
    {
        return m_playing;
    }
}

public class OrderUIController : MonoBehaviour
{
    private const int ENEMY_SPRITE_NORMAL = 0;
    private const int ENEMY_SPRITE_BOSS = 1;

    /// <summary>
    /// The first m_players.Length entries are player home slots and the next m_enemys.Length are
    /// enemy slots, and MovePorc also indexes them by rank, so at least players plus enemies
    /// entries are needed.
    /// </summary>
    [SerializeField] private RectTransform[] m_guides = null;

    [SerializeField] private Image[] m_players = null;
    [SerializeField] private Image[] m_enemys = null;
    [SerializeField] private CanvasGroup m_canvas = null;

    [SerializeField] private Sprite[] m_player_sprites = null;
    [SerializeField] private Sprite[] m_enemy_sprites = null;

    /// <summary>
    /// Holds one score per player then enemy, where -5000000 marks a slot that ranking must skip.
    /// </summary>
    private int[] m_speed_temps = null;

    public OrderUIController()
    {

    }

    private void Awake()
    {
        // 配置位置決め.
        {
            int index, total;
            Vector3 font_vec = new Vector3(1f, 1f, 1f);

            total = m_players.Length;
            for (index = 0; index < total; ++index)
            {
                m_players[index].transform.position = m_guides[index].position;
                m_players[index].rectTransform.sizeDelta = m_guides[index].sizeDelta;
                m_players[index].transform.localScale = font_vec;
            }

            // Enemy icons use the guide entries that come after all the player ones.
            int total_player = total;
            total = m_enemys.Length;
            for (index = 0; index < total; ++index)
            {
                m_enemys[index].transform.position = m_guides[index + total_player].position;
                m_enemys[index].rectTransform.sizeDelta = m_guides[index + total_player].sizeDelta;
                m_enemys[index].transform.localScale = font_vec;
            }

            // The data arrays passed later must fit this combined size.
            m_speed_temps = new int[total_player + total];
        }

        SetCanvasAlpha(0.001f);
    }

    public void SetCharacterIcon(BattleScene.PlayerData[] _players, BattleScene.EnemyData[] _enemys)
    {
        int index, total;

        total = _players.Length;
        for (index = 0; index < total; ++index)
        {
            // The unit's self ID is used directly as the sprite index.
            m_players[index].sprite = m_player_sprites[_players[index].GetSelfID()];
        }

        total = _enemys.Length;
        for (index = 0; index < total; ++index)
        {
            // Boss enemies get sprite 1 and all others get sprite 0.
            m_enemys[index].sprite = m_enemy_sprites[_enemys[index].CheckBoss() ? ENEMY_SPRITE_BOSS : ENEMY_SPRITE_NORMAL];
        }
    }

    public void SetCanvasAlpha(float _value)
    {
        m_canvas.alpha = _value;
    }

    private void AlineRequest_Initialize()
    {
        int index, total;

        total = m_speed_temps.Length;
        // Every slot starts at the sentinel, so dead units, which are never written, fall under
        // FastOrder's -4500000 cutoff and get no position.
        for (index = 0; index < total; ++index) { m_speed_temps[index] = -5000000; }

        total = m_players.Length;
        // All icons are hidden here, and only those placed by MoveRequest become visible again.
        for (index = 0; index < total; ++index) { m_players[index].SetAlpha(0f); }
        total = m_enemys.Length;
        for (index = 0; index < total; ++index) { m_enemys[index].SetAlpha(0f); }
    }

    public void AlineRequest_AllSpeed(BattleScene _scene, BattleScene.PlayerData[] _player_datas, BattleScene.EnemyData[] _enemy_datas)
    {
        AlineRequest_Initialize();

        {
            int index, total;

            total = _player_datas.Length;
            for(index = 0; index < total; ++index)
            {
                if (_player_datas[index].CheckAlive() == false) continue;

                // Player i fills slot i and enemy j fills slot _player_datas.Length + j, matching
                // the Awake layout only when the data lengths equal the icon counts.
                m_speed_temps[index] = _player_datas[index].Status_GetSpeedValue(_scene);
                m_players[index].material = null;
                m_players[index].SetColor(1f, 1f, 1f);
            }

            int total_player = total;

            total = _enemy_datas.Length;
            for (index = 0; index < total; ++index)
            {
                if (_enemy_datas[index].CheckAlive() == false) continue;

                m_speed_temps[index + total_player] = _enemy_datas[index].Status_GetSpeedValue(_scene);
                m_enemys[index].material = null;
                m_enemys[index].SetColor(1f, 1f, 1f);
            }


            // 高速順で並び替える.
            AlineRequest_FastOrder(_scene, total_player);
        }
    }

    public void AlineRequest_AllOrder(BattleScene _scene, BattleScene.PlayerData[] _player_datas, BattleScene.EnemyData[] _enemy_datas, BattleScene.sActionOrder[] _orders)
    {
        // The grayscale material is fetched once and shared by every unit that has already acted.
        var grayscaleMat = SingletonMonoBehaviour<MaterialManager>.Instance.GerMaterial((int)MaterialManager.eMatKind.GRAYSCALE);
        AlineRequest_Initialize();

        {
            int index, total;

            total = _player_datas.Length;
            for (index = 0; index < total; ++index)
            {
                if (_player_datas[index].CheckAlive() == false) continue;

                m_speed_temps[index] = _player_datas[index].CheckActionOrder(_scene);

                if (_orders[index].m_actionEnd == true)
                {
                    // Units that have acted sink below those that have not but stay above the
                    // cutoff, so they are still shown. For example, a score of 300 becomes
                    // -1999700 and ranks after any unit with a score of 0 or more.
                    m_speed_temps[index] += -2000000;
                    m_players[index].material = grayscaleMat;
                    m_players[index].SetColor(0.5f, 0.5f, 0.5f);
                }
                else
                {
                    m_players[index].material = null;
                    m_players[index].SetColor(1f, 1f, 1f);
                }
            }

            int total_player = total;

            total = _enemy_datas.Length;
            for (index = 0; index < total; ++index)
            {
                if (_enemy_datas[index].CheckAlive() == false) continue;

                m_speed_temps[index + total_player] = _enemy_datas[index].CheckActionOrder(_scene);

                // _orders follows the same combined layout as the score buffer, players first and
                // then enemies.
                if (_orders[index + total_player].m_actionEnd == true)
                {
                    m_speed_temps[index + total_player] += -2000000;
                    m_enemys[index].material = grayscaleMat;
                    m_enemys[index].SetColor(0.5f, 0.5f, 0.5f);
                }
                else
                {
                    m_enemys[index].material = null;
                    m_enemys[index].SetColor(1f, 1f, 1f);
                }
            }


            // 高速順で並び替える.
            AlineRequest_FastOrder(_scene, total_player);
        }
    }

    private void AlineRequest_FastOrder(BattleScene _scene, int _player_length)
    {
        int index, sub, best, speed;
        int total = m_speed_temps.Length;
        // For example, a battle speed rate of 2 gives a one-second slide, while a rate of zero or
        // less makes MovePorc snap at once.
        const float ROOT_TIME = 0.5f;
        float transit_time = ROOT_TIME * _scene.GetBattleSpeedRate();

        // This is a selection sort in which each pass picks the highest remaining score, and the
        // pass index becomes that unit's rank. On ties the lower slot wins because the comparison
        // is strict.
        for (index = 0; index < total; ++index)
        {
            best = -1;
            speed = -5000000;

            for(sub = 0; sub < total; ++sub)
            {
                if (m_speed_temps[sub] < -4500000) continue;

                if (speed < m_speed_temps[sub])
                {
                    speed = m_speed_temps[sub];
                    best = sub;
                }
            }

            // best stays -1 once no scored slots remain, so the later passes do nothing.
            if(best >= 0)
            {
                // The combined slot index is split back into a player index or an enemy index.
                if (best < _player_length)
                {
                    MoveRequest(index, true, best, transit_time);
                }
                else
                {
                    MoveRequest(index, false, best - _player_length, transit_time);
                }

                // The chosen slot is consumed so that later passes skip it.
                m_speed_temps[best] = -5000000;
            }
        }
    }

    private void MoveRequest(int _order, bool _player, int _index, float _proc_time)
    {
        if (_player == true)
        {
            m_players[_index].SetAlpha(1f);
            StartCoroutine(MovePorc(m_players[_index].rectTransform, _order, _proc_time));
        }
        else
        {
            m_enemys[_index].SetAlpha(1f);
            StartCoroutine(MovePorc(m_enemys[_index].rectTransform, _order, _proc_time));
        }
    }

    private IEnumerator MovePorc(RectTransform _rect, int _order, float _proc_time)
    {
        // Start values are captured when the coroutine begins, not when it is requested.
        Vector3 init_pos = _rect.position;
        Vector3 end_pos = m_guides[_order].position;
        Vector2 target_size = m_guides[_order].sizeDelta;
        Vector2 start_size = _rect.sizeDelta;

        if(_proc_time > 0f)
        {
            float end_time = _proc_time + Time.time;
            while (true)
            {
                // rate runs from 1 down to 0 over the transit time, moving position from init to
                // end and size from start to target. At the halfway point, rate 0.5 puts the icon
                // midway.
                float rate = Mathf.Clamp01((end_time - Time.time) / _proc_time);
                if (rate <= 0f) break;

                _rect.position = end_pos - (end_pos - init_pos) * rate;
                _rect.sizeDelta = start_size + (target_size - start_size) * (1f - rate);

                yield return null;
            }
        }

        // The final assignment lands exactly on the slot even after a clamped last frame or when
        // no animation ran.
        _rect.position = end_pos;
        _rect.sizeDelta = target_size;
    }
}
