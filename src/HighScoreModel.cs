/*
 * Represents one score-list entry with player id, name, level, mode, score, animal and badge, and
 * CreateArray hands out six-slot lists of them. A score is packed into m_full_score by multiplying
 * by DECODE_SIZE and unpacked by dividing, and decoding recovers only the score while level, badge
 * and animal come from Util.GetRand. Binary serialization writes and reads all eight fields in one
 * fixed order.
 */
using System.IO;
using System.Text;

public class HighScoreModel : IBinarySerializable
{
    public const int MAX_ENTRIES    = 5;
    public const int TOTAL_ENTRIES  = 6;	// except this one collects every score
    public const int DECODE_SIZE    = 1000;	// value to decode score

    public string m_id;
    public string m_name;
    public int m_level;
    public GameMode m_mode;
    public int m_score;
    public int m_full_score; // for highscore list
    public AnimalType m_animal;
    public BadgeType m_badge;

    public HighScoreModel()
    {
    }

    public HighScoreModel(string name)
    {
        m_name = name;
    }

    public HighScoreModel(Avatar player)
    {
        // Copies the player's id and name; the score fields keep their defaults of 0.
        m_id = player.userId;
        m_name = player.name;
    }

    public HighScoreModel(string id, string name)
    {
        m_id = id;
        m_name = name;
    }

    public static HighScoreModel[] CreateArray()
    {
        return new HighScoreModel[TOTAL_ENTRIES];
    }


    // encode score and fullscore
	public void EncodeFullScore(int score, int level, BadgeType badge, AnimalType animal)
    {
        // set values for possible highscore list fill
        m_score = score;
        // With score 42, m_full_score becomes 42000. Without checked arithmetic, a score above
        // 2147483 overflows the int.
        m_level = level;
        m_badge = badge;
        m_animal = animal;

        // encode highscore
        this.m_full_score = score * DECODE_SIZE;
    }

    // this is either from server or friend to decode
    public void DecodeFullScore()
    {
        // set score
        this.m_score	= (this.m_full_score / DECODE_SIZE);
        // Integer division drops any remainder, so 42999 gives 42. Level, badge and animal are not
        // stored in m_full_score, so they are drawn from Util.GetRand.
        this.m_level	= Util.GetRand(1, 51);
        this.m_badge = (BadgeType)Util.GetRand(Util.GetEnumSize(typeof(BadgeType)) - 1);
        this.m_animal	= (AnimalType)Util.GetRand(Util.GetEnumSize(typeof(AnimalType)) - 1);
    }

    // debug
    public void Print()
    {
        UnityEngine.Debug.Log(this.ToString());
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append(this.GetType().ToString());
        sb.Append(", Name: ");
        sb.Append(m_name);
        sb.Append(", Level: ");
        sb.Append(m_level);
        sb.Append(", Score: ");
        sb.Append(m_score);
        return sb.ToString();
    }

    #region IBinarySerializable methods
	public void SerializeToBinary(BinaryWriter output)
    {
        // The write order must match DeserializeFromBinary field for field, with enums written as
        // int. BinaryWriter.Write(string) throws on null, so m_id and m_name must be set before
        // serializing.
        output.Write(m_id);
        output.Write(m_name);
        output.Write(m_level);
        output.Write((int)m_mode);
        output.Write(this.m_score);
        output.Write(this.m_full_score);
        output.Write((int)m_animal);
        output.Write((int)m_badge);
    }

	public void DeserializeFromBinary(BinaryReader input)
    {
        // Reads the fields back in the same order; the enum casts do no range check.
        m_id = input.ReadString();
        m_name = input.ReadString();
        m_level = input.ReadInt32();
        m_mode = (GameMode)input.ReadInt32();
        m_score = input.ReadInt32();
        m_full_score = input.ReadInt32();
        m_animal = (AnimalType)input.ReadInt32();
        m_badge = (BadgeType)input.ReadInt32();
    }
    #endregion
}
