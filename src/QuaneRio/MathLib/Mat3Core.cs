/*
 * A generic 3x3 matrix for 2D affine transforms in homogeneous coordinates, with element type T
 * (float or Fixed32) and matching 2D and 3D vector types. Field _ij is row i, column j;
 * translation lives in _13 and _23 and is applied to column vectors as M·(x,y,1). The static
 * constructor builds the constants the factory methods start from, and the Apply methods
 * right-multiply, so each newly applied transform acts on points before the earlier ones.
 * TransformCore combines these matrices to move points and directions between world space and a
 * local frame given by heading, side and centre.
 */
using System;
using Assets.QuaneRio.FixedPoint;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    public struct Mat3Core< T, V2, V3 >
        where T : new()
        where V2 : IVector2<T>, new()
        where V3 : IVector3<T>, new()
    {
        // column that contains an heading vector
        public T _11, _12, _13;

        // column that contains a side vector
        public T _21, _22, _23;

        // column that contains a position vector
        public T _31, _32, _33;

        /// <summary>
        /// These are read-only statics filled once per closed generic type, so Scale, Translate and
        /// Rotate copy Identity instead of rebuilding it.
        /// </summary>
        static public readonly Mat3Core<T, V2, V3> Identity;

        static public readonly Mat3Core<T, V2, V3> ZeroMat;
        
        static public readonly T ElemZero;

        static public readonly T ElemOne;

        // 각 타입들을 생성하여 Mat3Core의 미리 계산된 멤버변수 초기화한다
        static Mat3Core()
        {
            // ElemOne and ElemZero must be set before SetIdentity runs, because SetIdentity reads
            // them.
            ElemOne = ConvertType(1);
            ElemZero = ConvertType(0);

            Identity = new Mat3Core<T,V2,V3>();
            Identity.SetIdentity();

            // ZeroMat keeps the default value of every field.
            ZeroMat = new Mat3Core<T,V2,V3>();
        }

        // 타입변환(본 프로젝트에서 필요한 타입만을 변환하는 방식)
        static private T ConvertType(int i)
        {
            // Convert.ChangeType hands back a value already of the target type, which acts as a
            // cast through object so the concrete result can be returned as T.
            if (typeof(T) == typeof(float))
            {
                return (T)Convert.ChangeType(Convert.ToSingle(i), typeof(T));
            }
            else if(typeof(T) == typeof(Fixed32))
            {
                return (T)Convert.ChangeType(Fixed32.Create(i), typeof(T));
            }
            
            // Only float and Fixed32 are handled; any other T asserts and yields new T().
            Debug.Assert(false, "do not reach");
            return new T();
        }

        // 타입변환(본 프로젝트에서 필요한 타입만을 변환하는 방식)
        static private T ConvertType(Fixed32 f)
        {
            // This overload takes a Fixed32, such as the results of Angle.Cos and Angle.Sin, and
            // narrows it to float when T is float.
            if (typeof(T) == typeof(float))
            {
                return (T)Convert.ChangeType((float)f, typeof(T));
            }
            else if (typeof(T) == typeof(Fixed32))
            {
                return (T)Convert.ChangeType(f, typeof(T));
            }

            Debug.Assert(false, "do not reach");
            return new T();
        }
        
        // 2D Scale 변환행렬 생성
        static public Mat3Core<T,V2,V3> Scale(T x, T y)
        {
            // The scale factors sit on the diagonal, so Scale(2,3) maps (1,1) to (2,3).
            Mat3Core<T,V2,V3> mat = Identity;
            mat._11 = x;
            mat._22 = y;

            return mat;
        }

        // 2D Translate 변환행렬 생성
        static public Mat3Core<T,V2,V3> Translate(T x, T y)
        {
            // The offset goes in the third column and meets the homogeneous 1 of a point;
            // Translate(3,4) maps (1,2) to (4,6).
            Mat3Core<T,V2,V3> mat = Identity;
            mat._13 = x;
            mat._23 = y;

            return mat;
        }

        static public Mat3Core<T, V2, V3> Rotate(Angle angle)
        {
            Mat3Core<T,V2,V3> mat = Identity;
            // This is a counter-clockwise rotation; at 90° it maps (1,0) to (0,1).
            mat._11 = ConvertType(Angle.Cos(angle));
            mat._12 = ConvertType(  -Angle.Sin(angle));
            mat._21 = ConvertType(Angle.Sin(angle));
            mat._22 = ConvertType(Angle.Cos(angle));

            return mat;
        }

        static public Mat3Core<T,V2,V3> Rotate( V2 forward, V2 side)
        {
            Mat3Core<T,V2,V3> mat = Identity;
            // forward fills column 0 and side fills column 1, so local (1,0) maps to forward and
            // local (0,1) maps to side.
            mat._11 = forward.x; mat._21 = forward.y;
            mat._12 = side.x; mat._22 = side.y;

            return mat;
        }

        public void SetIdentity()
        {
            T one = Mat3Core<T, V2, V3>.ElemOne;
            T zero = Mat3Core<T, V2, V3>.ElemZero;
            _11 = one;   _12 = zero;  _13 = zero;
            _21 = zero;  _22 = one;   _23 = zero;
            _31 = zero;  _32 = zero;  _33 = one;
        }

        // 해당 행을 반환한다
        public V3 Row(int idx)
        {
            V3 row = new V3();

            // Index 0 to 2 selects a row; any other index asserts and returns a default V3.
            switch (idx)
            {
                case 0:
                    row.x = _11; row.y = _12; row.z = _13;
                    break;
                case 1:
                    row.x = _21; row.y = _22; row.z = _23;
                    break;
                case 2:
                    row.x = _31; row.y = _32; row.z = _33;
                    break;
                default:
                    {
                        Debug.Assert(false, "do not reach");
                        return row;
                    }
                    
            }
            return row;
        }

        // 해당 열을 반환한다
        public V3 Col(int idx)
        {
            V3 col = new V3(); 

            // This returns the idx-th column, which is what the matrix product pairs with each
            // row.
            switch (idx)
            {
                case 0:
                    col.x = _11; col.y = _21; col.z = _31;
                    break;
                case 1:
                    col.x = _12; col.y = _22; col.z = _32;
                    break;
                case 2:
                    col.x = _13; col.y = _23; col.z = _33;
                    break;
                default:
                    {
                        Debug.Assert(false, "do not reach");
                        return col;
                    }
            }
            return col;
        }


        public void ApplyScale( T x, T y )
        {
            Mat3Core<T, V2, V3> mat = Scale(x, y);
            // Right-multiplying means the scale acts on a vector before any transform already
            // stored in this matrix.
            this = this * mat;
        }

        public void ApplyTranslate( T x, T y )
        {
            Mat3Core<T, V2, V3> mat = Translate(x, y);
            this = this * mat;
        }

        public void ApplyRotate(Angle angle)
        {
            Mat3Core<T, V2, V3> mat = Rotate(angle);
            this = this * mat;
        }

        public void ApplyRotate(V2 forward, V2 side)
        {
            Mat3Core<T, V2, V3> mat = Rotate(forward, side);
            this = this * mat;
        }

        public static Mat3Core<T, V2, V3> operator* ( Mat3Core<T, V2, V3> a, Mat3Core<T, V2, V3> b )
        {
            // Entry (i,j) is row i of a dotted with column j of b, giving the ordinary matrix
            // product a·b.
            Mat3Core<T, V2, V3> matrix = new Mat3Core<T, V2, V3>();

            V3 row = a.Row(0);

            matrix._11 = row.Dot(b.Col(0));
            matrix._12 = row.Dot(b.Col(1));
            matrix._13 = row.Dot(b.Col(2));

            row = a.Row(1);

            matrix._21 = row.Dot(b.Col(0));
            matrix._22 = row.Dot(b.Col(1));
            matrix._23 = row.Dot(b.Col(2));

            row = a.Row(2);

            matrix._31 = row.Dot(b.Col(0));
            matrix._32 = row.Dot(b.Col(1));
            matrix._33 = row.Dot(b.Col(2));


            return matrix;
        }

        public static V3 operator* (Mat3Core<T, V2, V3> a, V3 b)
        {
            // Each component is a row of the matrix dotted with b, which is used as given, so its
            // z decides whether translation applies.
            T x = a.Row(0).Dot(b);
            T y = a.Row(1).Dot(b);
            T z = a.Row(2).Dot(b);

            V3 transPoint = new V3();
            transPoint.x = x;
            transPoint.y = y;
            transPoint.z = z;

            return transPoint;
        }

        public static V2 operator* (Mat3Core<T, V2, V3> a, V2 b)
        {
            // The 2D operand is lifted to (x, y, 1) so the translation column always applies. The
            // third row is never computed and nothing is divided by it.
            V3 newB = new V3();
            newB.x = (b.x);
            newB.y = (b.y);
            newB.z = ElemOne; 

            T rowX = a.Row(0).Dot(newB);
            T rowY = a.Row(1).Dot(newB);

            V2 transPoint = new V2();
            transPoint.x = rowX;
            transPoint.y = rowY;

            return transPoint;
        }

    }

    /// <summary>
    /// Static helpers that convert between world space and a local frame; heading and side are the
    /// frame's axes and center is its origin.
    /// </summary>
    public class TransformCore<T, V2, V3>
        where T : IComparable<T>, new()
        where V2 : IVector2<T>, new()
        where V3 : IVector3<T>, new()
    {
        // Point에 변환행렬을 적용하여 변환된 Point를 반환한다
        static public V2 PointToWorldSpace(V2 point, V2 heading, V2 side, V2 center)
        {
            // T*R rotates the point first and then moves it by center, the inverse of
            // PointToLocalSpace.
            Mat3Core<T,V2,V3> matTransform = Mat3Core<T,V2,V3>.Identity;
            // The translation goes in first and the rotation second, so the product is T·R.
            matTransform.ApplyTranslate( center.x, center.y );
            matTransform.ApplyRotate( heading, side);
            V2 transPoint = matTransform * point;

            return transPoint;

        }

        // Vector에 변환행렬을 적용하여 변환된 Vector를 반환한다  
        // Rotate는 적용되나 Translate는 적용되지 않는다
        static public V2 VectorToWorldSpace(V2 vec, V2 heading, V2 side)
        {
            // Only the rotation is built, so the result depends on vec's direction and length but
            // not on any position.
            Mat3Core<T,V2,V3> matTransform = Mat3Core<T,V2,V3>.Identity;
            matTransform.ApplyRotate(heading, side);
            V2 transPoint = matTransform * vec;

            return transPoint;
        }

        // agent는 월드 좌표계에서의 Point를 사용한다. 
        // world 좌표계를 local 좌표계로 변환을 할 때 사용한다.
        static public V2 PointToLocalSpace(V2 point, V2 heaidng, V2 side, V2 center)
        {
            Mat3Core<T,V2,V3> matTransform = Mat3Core<T,V2,V3>.Identity;
            // The offset is the centre projected onto each local axis, and it is negated below so
            // the result becomes ((p−c)·heading, (p−c)·side). For example, centre (2,0), heading
            // (1,0), side (0,1) and point (3,1) give (1,1).
            T dx = center.Dot(heaidng);
            T dy = center.Dot(side);

            // T has no unary minus, so the value is cast to its concrete type to be negated; for
            // any other T, dx and dy keep their sign.
            if (typeof(T) == typeof(Fixed32))
            {
                Fixed32 x = (Fixed32)Convert.ChangeType(dx, typeof(Fixed32));
                Fixed32 y = (Fixed32)Convert.ChangeType(dy, typeof(Fixed32));
                dx = (T)Convert.ChangeType(-x, typeof(T));
                dy = (T)Convert.ChangeType(-y, typeof(T));
            }
            else if (typeof(T) == typeof(float))
            {
                float x = (float)Convert.ChangeType(dx, typeof(float));
                float y = (float)Convert.ChangeType(dy, typeof(float));
                dx = (T)Convert.ChangeType(-x, typeof(T));
                dy = (T)Convert.ChangeType(-y, typeof(T));
            }

            // heading and side go into rows here rather than the columns used by Rotate(forward,
            // side), which is the transpose and undoes that rotation when the axes are
            // orthonormal.
            matTransform._11 = heaidng.x; matTransform._12 = heaidng.y; matTransform._13 = dx;
            matTransform._21 = side.x; matTransform._22 = side.y; matTransform._23 = dy;

            V2 transPoint = matTransform * point;

            return transPoint;
        }

        static public V2 VectorToLocalSpace(V2 vec, V2 heading, V2 side)
        {
            Mat3Core<T,V2,V3> matTransform = Mat3Core<T,V2,V3>.Identity;
            // With the axes as rows, the result is (vec·heading, vec·side), and no translation is
            // applied.
            matTransform._11 = heading.x; matTransform._12 = heading.y;
            matTransform._21 = side.x; matTransform._22 = side.y;

            V2 transPoint = matTransform * vec;

            return transPoint;
        }
    }
}
