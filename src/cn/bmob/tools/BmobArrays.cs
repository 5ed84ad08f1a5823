/*
 * Copies items into a new List in their given order, from either a params array or any IList, so
 * the result never shares storage with the caller's source.
 */
using System.Collections.Generic;  
  
namespace cn.bmob.tools  
{  
   public  class BmobArrays  
    {  
      public  static  List<U> wrap<U>(params U[] eles)  
        {  
            List<U> list = new List<U>();  
            foreach (U o in eles)  
            {  
                list.Add(o);  
            }  
            return list;  
        }  
  
      public static List<U> wrap<U>(IList<U> list)
      {
          List<U> retlist = new List<U>();
          foreach (U o in list)
          {
              retlist.Add(o);
          }
          return retlist;
      }
    }  
}  
