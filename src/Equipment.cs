/*
 * Equipment is a plain record of one item's settable values, and EquipmentContainer pairs one with
 * its JSON text. The container decodes equipment_content with LitJson on the first GetEquipment
 * call and caches the object, and RePackData writes the cache back into the string. After editing
 * the object, callers must repack it. PlayerData does this for every bag piece and every occupied
 * suit slot before serializing them.
 */
using Assets.Scripts.Constants;
using System.Collections.Generic;


    public class Equipment
    {
        public Equipment()
        {
            
        }
        
        /// <summary>
        /// Unlike the parameterless constructor, this one starts additions as an empty list instead
        /// of null.
        /// </summary>
        public Equipment(bool isOwn)
        {
            additions = new List<Addition>();
        }

        public int position {get;set;}

		public int quality{ get; set;}

		public int level{ get; set;}
		public int intensive_level{ get; set;}

		public bool is_lock{ get; set;}
		public List<Addition> additions{ get; set;}
		public string increase{ get; set;}
	public int special_skill{ get; set;}
    }

    public class EquipmentContainer
    {
        private Equipment equipment;

        public EquipmentContainer()
        {
        }

        public EquipmentContainer(Equipment equipment)
        {
            this.equipment = equipment;
        }
        public string equipment_content{ get; set;}

        /// <summary>
        /// Once the object is cached, later assignments to equipment_content are not picked up
        /// here.
        /// </summary>
        public Equipment GetEquipment()
        {
            if (equipment == null)
            {
                equipment = LitJson.JsonMapper.ToObject<Equipment>(equipment_content);
            }
            return equipment;
        }

        /// <summary>
        /// With no cached object the string is left unchanged, so equipment that was never decoded
        /// is saved exactly as it was loaded.
        /// </summary>
        public void RePackData()
        {
            if (equipment != null)
            {
                equipment_content = LitJson.JsonMapper.ToJson(equipment);
            }
        }
    }
