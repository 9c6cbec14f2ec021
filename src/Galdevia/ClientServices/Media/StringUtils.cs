namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// String utility class
   /// </summary>
   class StringUtils
   {
   }
}
