/*
 * Describes a row with score, playerName and cheatMode columns, written to and read from Bmob
 * under a table name that can be chosen per instance.
 */
using cn.bmob.io;

namespace cn.bmob.example
{
    class GameObject : BmobTable
    {
        string fTable;

        public GameObject()
        { }

        public GameObject(string tableName)
        {
            fTable = tableName;
        }

        public BmobInt score { get; set; }

        public string playerName { get; set; }

        public BmobBoolean cheatMode { get; set; }


        /// <summary>
        /// Uses the table name given to the constructor; when the parameterless constructor was
        /// used, it falls back to the base table name.
        /// </summary>
        public override string table
        {
            get
            {
                if (fTable == null)
                {
                    return base.table;
                }
                else
                {
                    return fTable;
                }
            }
        }

        public override void readFields(BmobInput input)
        {
            // The base fields are read first, then the three columns, each under the same key that
            // write uses.
            base.readFields(input);
            this.score = input.getInt("score");
            this.cheatMode = input.getBoolean("cheatMode");
            this.playerName = input.getString("playerName");
        }

        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("score",this.score);
            output.Put("cheatMode",this.cheatMode);
            output.Put("playerName",this.playerName);
        }
    }

}
