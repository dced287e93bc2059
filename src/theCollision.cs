/*
 * Keeps an array of bounding spheres indexed by object number and answers intersection and
 * containment queries between pairs of them. SetSphereNum must run first to size the array;
 * SetSphere then fills slots. Both checks consult ObjectCheck, so a hidden object or an
 * out-of-range number yields false, and SetSphere makes no change for one.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace CyberSnake
{
    class theCollision
    {			
	    //BoundingSphere
        BoundingSphere[] sphere;

        public theCollision()
        {
        }

        //
        // set sphere num
        //
        public void SetSphereNum(int numobj)
        {
            // Reallocating discards earlier spheres; each slot starts as a default sphere with
            // zero centre and zero radius until SetSphere fills it. Before the first call sphere
            // is null, so the checks below would throw.
            sphere = new BoundingSphere[numobj];        
        }

        //
        // basic check
        //
        bool ObjectCheck(bool objvisibility, int objnum)
        {
            if(objvisibility == true &&
               objnum >= 0 &&
               objnum < sphere.Length)
                return true;

            return false;
        }

        //
        // set sphere
        //
        public void SetSphere(bool objvisibility, int objnum, 
                              Vector3 position, float radius)
        {
            if(ObjectCheck(objvisibility, objnum) == true)
            {
 	            sphere[objnum] = 
                               new BoundingSphere(position, radius);
            }
        }

        //
        // intersect check
        //
        public bool IntersectCheck(bool obj1visibility, int obj1num,
                                   bool obj2visibility, int obj2num)
        {
            if(ObjectCheck(obj1visibility, obj1num)== true &&				
               ObjectCheck(obj2visibility, obj2num)== true)
            {

               if(sphere[obj1num].Intersects(sphere[obj2num]) 
                                                  == true)
                {
                    return true;
                }
            }
            return false;
        }

        //
        // contain check
        //
        public bool ContainCheck(bool obj1visibility, int obj1num,
                                 bool obj2visibility, int obj2num)
        {
            if(ObjectCheck(obj1visibility, obj1num)== true &&				
               ObjectCheck(obj2visibility, obj2num)== true)
            {
                // Only ContainmentType.Contains counts, so a sphere partly inside obj1's sphere
                // yields false; order matters, as obj1 must enclose obj2.
                if(sphere[obj1num].Contains(sphere[obj2num]) == 
                                       ContainmentType.Contains)
                     return true;
            }
            return false;
        }
    }
}
