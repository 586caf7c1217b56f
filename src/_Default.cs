/*
 * Page class with an empty Page_Load that also holds a console-style Main, which prints the index
 * of the smallest value in a fixed array.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EKStestelev
{
    public class _Default : Page
    
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {


        }

        static void Main(string[] args)
        {
          int[] array = new int[] { 8, 4, 17, 1, 6, 20, 1, 11 , 15, 7};

          int k = Min(array);
          Console.WriteLine("posisjonen til den minste tallet " + k);
        }
        /// <summary>
        /// Returns the index of the first smallest element, because the strict &lt; keeps the
        /// earlier of equal values: in Main's array 1 sits at indexes 3 and 6, so 3 is printed; an
        /// empty array returns 0.
        /// </summary>
        static int Min(int[] array) {
            int posisjon = 0;
                for (int i = 0; i < array.Length; i++)
                {
                    
                    if (array[i] < array[posisjon])
                    {
                        posisjon = i;
                    }
                
                }
                return posisjon;
                

            }
        }
      



    }
