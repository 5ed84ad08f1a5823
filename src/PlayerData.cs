/*
 * Keeps a player's save state as one JSON string per section, each paired with a private cached
 * object. Each Get method decodes its string with LitJson on first use and then keeps returning
 * that same object, so callers edit it in place; Set methods swap the cached object. RepackData
 * writes every cached object back into its string, repacking nested containers first. It must run
 * before the strings are read or saved, or edits are lost. Sections that were never fetched keep
 * their old string unchanged.
 */
using System.Collections.Generic;
using Assets.Scripts.Constants;


    public class PlayerData
    {
        /// <summary>
        /// Caches for the *_content strings below. A null cache means the section exists only as
        /// its string, and RepackData skips it.
        /// </summary>
        private PlayerInfo player_info;

        private MercenaryInfo[] mercenary_info;
        private List<PetDataContainer> pet_list;
        /// <summary>
        /// Both dictionaries map string keys to int values and are serialized whole.
        /// </summary>
        private Dictionary<string, int> pet_skills;
        private WingsData wings;
        private BattleBean pet_coocked;
        private BasePlayerProperties base_properties;
        private CookedPlayerProperties cooked_properties;
        private BattleInfoContainer battle_info;
        private DailyData daily_data;
        private MissionData mission_data;
        private AchievementData achievement_data;
        private Dictionary<string, int> items;
        /// <summary>
        /// The bag holds any number of wrapped pieces, while suit_equipments is a fixed-slot array
        /// whose empty slots stay null.
        /// </summary>
        private List<EquipmentContainer> bag_equipments;
        private EquipmentContainer[] suit_equipments;
        private PickUpSetting pick_up_setting;
        private UnlockLevelData unlock_level_info;
        private ReceiveGiftData gift_info;
        
        /// <summary>
        /// Leaves every cache null, so each Get decodes from whatever content string has been
        /// assigned.
        /// </summary>
        public PlayerData()
        {
        }

        /// <summary>
        /// Builds a fresh player with a default object in every cache except battle_info and
        /// pet_coocked. Those two stay null until set, so their Get methods decode their strings.
        /// </summary>
        public PlayerData(bool isOwn)
        {
            player_info = new PlayerInfo(true);
            base_properties = new BasePlayerProperties(true);
            cooked_properties = new CookedPlayerProperties(true);
            daily_data = new DailyData();
            items = new Dictionary<string, int>();
            bag_equipments = new List<EquipmentContainer>();
            // Eight suit slots, all null until equipment is placed.
            suit_equipments = new EquipmentContainer[8]; 
            pick_up_setting = new PickUpSetting();
            unlock_level_info = new UnlockLevelData();
            // An empty array rather than null, so GetMercenaryInfo returns it instead of decoding
            // an unset string.
            mercenary_info = new MercenaryInfo[0];
            gift_info = new ReceiveGiftData(true);
            mission_data = new MissionData();
            wings = new WingsData();
            achievement_data = new AchievementData();
            pet_list = new List<PetDataContainer>();
            pet_skills = new Dictionary<string, int>();
            // Six order slots, each starting as an empty string.
            pet_id_order = new string[]
            {
                "", "", "", "", "", ""
            };
            // Both start at -1 instead of the default 0.
            out_pet = -1;
            out_mercenary = -1;
        }

        /// <summary>
        /// These plain properties have no cache and RepackData never touches them; they are read
        /// and written directly.
        /// </summary>
        public int version{ get; set;}

		public string CDKey{ get; set;}
		public string cloudDataId{ get; set;}

        public int speed{ get; set;}
        public int days{ get; set; }
        public int red_id{ get; set;}

        public int red_rate { get; set; }

        public int talent_rate { get; set;}

        //player info
        public string player_info_content{ get; set;}

		/// <summary>
		/// Holds the JSON of the whole MercenaryInfo array, not of one entry.
		/// </summary>
		public string mercenary_info_content{ get; set;}

		//pet info
		public int out_pet{ get; set;}

		public int out_mercenary{ get; set;}

		/// <summary>
		/// JSON of a list of PetDataContainer, each carrying its own content string, so each pet's
		/// data is JSON nested inside this JSON.
		/// </summary>
		public string pet_list_content{ get; set;}

		public string[] pet_id_order{ get; set;}

		/// <summary>
		/// The name differs from the pet_skills field, but GetPetSkills and RepackData both use
		/// this property.
		/// </summary>
		public string pet_skill_content{ get; set;}

		public string wings_content{ get; set;}

		public string pet_coocked_content{ get; set;}

		//player properties 
		public string base_properties_content{ get; set;}

		public string cooked_properties_content{ get; set;}

		public string battle_info_content{ get; set;}

		//Activity-Daily missions
		public string daily_data_content{ get; set;}

		public string mission_data_content{ get; set;}

		public string achievement_content{ get; set;}

		//equipment info
		public string items_content{ get; set;}

		/// <summary>
		/// Like pet_list_content, these hold containers whose equipment_content is itself JSON.
		/// </summary>
		public string bag_equipments_content{ get; set;}

		public string suit_equipments_content{ get; set;}

		public string pick_up_setting_content{ get; set;}

		public string unlock_content{ get; set;}

		public string gift_content{ get; set;}


        /// <summary>
        /// Decodes only while the cache is null. After that the cached object is returned, so later
        /// writes to player_info_content have no effect here.
        /// </summary>
        public PlayerInfo GetPlayerInfo()
        {
            if (player_info == null)
            {
                player_info = LitJson.JsonMapper.ToObject<PlayerInfo>(player_info_content);
            }
            return player_info;
        }

        public BasePlayerProperties GetBaseProperties()
        {
            if (base_properties == null)
            {
                base_properties = LitJson.JsonMapper.ToObject<BasePlayerProperties>(base_properties_content);
            }

            return base_properties;
        }

        /// <summary>
        /// For an object built with the own-player constructor this returns the empty array without
        /// decoding. Otherwise the whole array is decoded at once.
        /// </summary>
        public MercenaryInfo[] GetMercenaryInfo()
        {
            if (mercenary_info == null)
            {
                mercenary_info = LitJson.JsonMapper.ToObject<MercenaryInfo[]>(mercenary_info_content);
            }
            return mercenary_info;
        }

        /// <summary>
        /// Returns the live list, so adding or removing containers changes what RepackData saves.
        /// Each container still defers decoding its pet until GetPetData.
        /// </summary>
        public List<PetDataContainer> GetPets()
        {
            if (pet_list == null)
            {
                pet_list = LitJson.JsonMapper.ToObject<List<PetDataContainer>>(pet_list_content);
            }

            return pet_list;
        }

        /// <summary>
        /// Replaces the cache, and the next RepackData repacks and saves the new list. Passing null
        /// makes the next GetPets decode pet_list_content again.
        /// </summary>
        public void SetPetList(List<PetDataContainer> list)
        {
            pet_list = list;
        }

        public Dictionary<string, int> GetPetSkills()
        {
            if (pet_skills == null)
            {
                pet_skills = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(pet_skill_content);
            }

            return pet_skills;
        }

        public WingsData GetWingsData()
        {
            if (wings == null)
            {
                wings = LitJson.JsonMapper.ToObject<WingsData>(wings_content);
            }
            return wings;
        }

        /// <summary>
        /// Replaces the cached wings, which the next RepackData serializes. Passing null makes
        /// GetWingsData decode wings_content again.
        /// </summary>
        public void SetWingsData(WingsData wings)
        {
            this.wings = wings;
        }

        /// <summary>
        /// Uses the same lazy decode. RepackData serializes this object directly, with no nested
        /// repack.
        /// </summary>
        public BattleBean GetPetCooked()
        {
            if (pet_coocked == null)
            {
                pet_coocked = LitJson.JsonMapper.ToObject<BattleBean>(pet_coocked_content);
            }

            return pet_coocked;
        }

        public void SetPetCooked(BattleBean bean)
        {
            pet_coocked = bean;
        }


        /// <summary>
        /// Replaces the skill dictionary wholesale; the old one is no longer saved.
        /// </summary>
        public void SetPetSkills(Dictionary<string, int> skills)
        {
            this.pet_skills = skills;
        }

        /// <summary>
        /// The given array replaces the whole cached array; the next RepackData serializes it into
        /// mercenary_info_content.
        /// </summary>
        public void SetMercenaryInfo(MercenaryInfo[] info)
        {
            mercenary_info = info;
        }

        public CookedPlayerProperties GetCookedProperties()
        {
            if (cooked_properties == null)
            {
                cooked_properties = LitJson.JsonMapper.ToObject<CookedPlayerProperties>(cooked_properties_content);
            }

            return cooked_properties;
        }

        /// <summary>
        /// BattleInfoContainer has its own RePackData, which RepackData calls before serializing
        /// the container, so the data it wraps is refreshed first.
        /// </summary>
        public BattleInfoContainer GetBattleInfo()
        {
            if (battle_info == null)
            {
                battle_info = LitJson.JsonMapper.ToObject<BattleInfoContainer>(battle_info_content);
            }
            return battle_info;
        }

        /// <summary>
        /// This is the only way to fill the battle_info cache without decoding, since the
        /// own-player constructor leaves it null.
        /// </summary>
        public void SetBattleInfo(BattleInfoContainer battleInfo)
        {
            battle_info = battleInfo;
        }

        public DailyData GetDailyData()
        {
            if (daily_data == null)
            {
                daily_data = LitJson.JsonMapper.ToObject<DailyData>(daily_data_content);
            }
            return daily_data;
        }

        public MissionData GetMissionData()
        {
            if (mission_data == null)
            {
                mission_data = LitJson.JsonMapper.ToObject<MissionData>(mission_data_content);
            }
            return mission_data;
        }

        public AchievementData GetAchievementData()
        {
            if (achievement_data == null)
            {
                achievement_data = LitJson.JsonMapper.ToObject<AchievementData>(achievement_content);
            }
            return achievement_data;
        }

        /// <summary>
        /// Returns the live dictionary; its changes are saved by the next RepackData.
        /// </summary>
        public Dictionary<string, int> GetItems()
        {
            if (items == null)
            {
                items = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(items_content);
            }
            return items;
        }

        /// <summary>
        /// Each EquipmentContainer in the returned list decodes its Equipment lazily through
        /// GetEquipment.
        /// </summary>
        public List<EquipmentContainer> GetBagEquipment()
        {
            if (bag_equipments == null)
            {
                bag_equipments = LitJson.JsonMapper.ToObject<List<EquipmentContainer>>(bag_equipments_content);
            }
            return bag_equipments;
        }

        /// <summary>
        /// Replaces the bag list; the next RepackData repacks each of its containers and saves it.
        /// </summary>
        public void SetBagEquipment(List<EquipmentContainer> equipments)
        {
            this.bag_equipments = equipments;
        }

        /// <summary>
        /// After decoding, the array length comes from the stored JSON; the own-player constructor
        /// gives eight slots.
        /// </summary>
        public EquipmentContainer[] GetSuitEquipment()
        {
            if (suit_equipments == null)
            {
                suit_equipments = LitJson.JsonMapper.ToObject<EquipmentContainer[]>(suit_equipments_content);
            }
            return suit_equipments;
        }

        public PickUpSetting GetPickUpSetting()
        {
            if (pick_up_setting == null)
            {
                pick_up_setting = LitJson.JsonMapper.ToObject<PickUpSetting>(pick_up_setting_content);
            }

            return pick_up_setting;
        }

        public UnlockLevelData GetUnlockLevelInfo()
        {
            if (unlock_level_info == null)
            {
                unlock_level_info = LitJson.JsonMapper.ToObject<UnlockLevelData>(unlock_content);
            }
     
            return unlock_level_info;
        }

        public ReceiveGiftData GetReceiveGiftInfo()
        {
            if (gift_info == null)
            {
                gift_info = LitJson.JsonMapper.ToObject<ReceiveGiftData>(gift_content);
            }

            return gift_info;
        }

        /// <summary>
        /// Inside each nested section, inner containers are repacked before the outer list or
        /// object is serialized; otherwise the outer JSON would embed stale inner strings. Sections
        /// with a null cache are skipped, so their existing strings are kept.
        /// </summary>
        public void RepackData()
        {
            if (player_info != null)
            {
                player_info_content = LitJson.JsonMapper.ToJson(player_info);
            }

            if (base_properties != null)
            {
                base_properties_content = LitJson.JsonMapper.ToJson(base_properties);
            }

            if (mercenary_info != null)
            {
                mercenary_info_content = LitJson.JsonMapper.ToJson(mercenary_info);
            }

            // Example: with two pets where only the first was fetched through GetPetData, RePack
            // refreshes the first pet's content and leaves the second's string as loaded. The list
            // is then serialized carrying both strings.
            if (pet_list != null)
            {
                for (int i = 0; i < pet_list.Count; i++)
                {
                    pet_list[i].RePack();
                }
                pet_list_content = LitJson.JsonMapper.ToJson(pet_list);
            }

            if (pet_skills != null)
            {
                pet_skill_content = LitJson.JsonMapper.ToJson(pet_skills);
            }

            if (wings != null)
            {
                wings_content = LitJson.JsonMapper.ToJson(wings);
            }

            if (pet_coocked != null)
            {
                pet_coocked_content = LitJson.JsonMapper.ToJson(pet_coocked);
            }

            if (cooked_properties != null)
            {
                cooked_properties_content = LitJson.JsonMapper.ToJson(cooked_properties);
            }

            if (battle_info != null)
            {
                // Refreshes the container's inner data before the container is turned into JSON.
                battle_info.RePackData();
                battle_info_content = LitJson.JsonMapper.ToJson(battle_info);
            }

            if (daily_data != null)
            {
                daily_data_content = LitJson.JsonMapper.ToJson(daily_data);
            }

            if (mission_data != null)
            {
                mission_data_content = LitJson.JsonMapper.ToJson(mission_data);
            }

            if (achievement_data != null)
            {
                achievement_content = LitJson.JsonMapper.ToJson(achievement_data);
            }

            if (items != null)
            {
                items_content = LitJson.JsonMapper.ToJson(items);
            }

            if (bag_equipments != null)
            {
                for (int i = 0; i < bag_equipments.Count; i++)
                {
                    bag_equipments[i].RePackData();
                }
                bag_equipments_content = LitJson.JsonMapper.ToJson(bag_equipments);
            }

            // Null slots are not repacked but still stay in the array passed to ToJson, so slot
            // positions don't shift.
            if (suit_equipments != null)
            {
                for (int i = 0; i < suit_equipments.Length; i++)
                {
                    if (suit_equipments[i] != null)
                    {
                        suit_equipments[i].RePackData();
                    }


                }
                suit_equipments_content = LitJson.JsonMapper.ToJson(suit_equipments);
            }

            // The remaining sections hold no nested containers and are serialized directly.
            if (pick_up_setting != null)
            {
                pick_up_setting_content = LitJson.JsonMapper.ToJson(pick_up_setting);
            }

            if (unlock_level_info != null)
            {
                unlock_content = LitJson.JsonMapper.ToJson(unlock_level_info);
            }

            if (gift_info != null)
            {
                gift_content = LitJson.JsonMapper.ToJson(gift_info);
            }
        }
    
}
