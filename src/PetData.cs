/*
 * PetData is a plain record of a pet's type, name, star, level and three stats, and
 * PetDataContainer pairs one with its JSON in content. GetPetData decodes content with LitJson on
 * first use and caches the result, and RePack writes the cache back. PlayerData calls RePack on
 * each container before it serializes its pet list.
 */
using Assets.Scripts.Constants;

    public class PetData
    {
        public PetData()
        {
        }

        	public PetType type{ get; set;}

	public string name{ get; set;}
	public int star{ get; set;}
	public int level{ get; set;}
	public int power{ get; set;}
	public int agile{ get; set;}
	public int magic{ get; set;}
    }

    public class PetDataContainer
    {
        private PetData pet_data;

        public PetDataContainer()
        {
        }

        public PetDataContainer(PetData petData)
        {
            pet_data = petData;
        }

        public string content{ get; set;}

        /// <summary>
        /// Returns the same cached object on every call, so edits made to it only reach content
        /// after RePack.
        /// </summary>
        public PetData GetPetData()
        {
            if (pet_data == null)
            {
                pet_data = LitJson.JsonMapper.ToObject<PetData>(content);
            }

            return pet_data;
        }

        /// <summary>
        /// A container whose pet was never decoded keeps its existing content untouched.
        /// </summary>
        public void RePack()
        {
            if (pet_data != null)
            {
                content = LitJson.JsonMapper.ToJson(pet_data);
            }
        }
    }
