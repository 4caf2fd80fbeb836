/*
 * Builds a class at run time and hands out instances of it. The class gets one public read/write
 * property for each FieldList entry. CreateNewObject compiles the type through CompileResultType.
 * That method gets an empty public class in a new in-memory assembly from GetTypeBuilder, adds a
 * parameterless constructor, calls CreateProperty once per entry and finishes the type. The result
 * is kept in a static field, so FieldList must be filled before the first CreateNewObject call,
 * and later changes to the list do not reach the cached type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace RentalModule.Model.Contracts
{
    public static class MyTypeBuilder
    {
        public class MyFieldNames 
        {
            public String FieldName { get; set; }
            public Type FieldType { get; set; }
            public bool ContractProperty { get; set; }
            public bool AreaProperty { get; set; }
            public bool AddCostProperty { get; set; }
            public bool CustomerProperty { get; set; }
        }

        public class MyColumnSetup 
        {
            public String ColumnName { get; set; }
            public String Caption { get; set; }
            public bool ContractProperty { get; set; }
        }

        /// <summary>
        /// Holds the type compiled on the first CreateNewObject call; later calls reuse it instead
        /// of compiling again.
        /// </summary>
        private static Type MyType;

        /// <summary>
        /// Read only by CompileResultType; if the list is null when the type is compiled, the
        /// foreach throws NullReferenceException.
        /// </summary>
        public static List<MyTypeBuilder.MyFieldNames> FieldList { get; set; }


        public static object CreateNewObject()
        {
            if (MyType == null)
            {
                MyType = CompileResultType();
            }
            return Activator.CreateInstance(MyType);
        }

        public static Type CompileResultType()
        {
            TypeBuilder tb = GetTypeBuilder();
            // FamANDAssem (2) combined with Family (4) gives 6, the same bits as Public, so
            // Activator.CreateInstance can find and call this parameterless constructor.
            tb.DefineDefaultConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName);

            foreach (MyFieldNames field in FieldList)
                CreateProperty(tb, field.FieldName, field.FieldType);

            Type objectType = tb.CreateType();
            return objectType;
        }

        private static TypeBuilder GetTypeBuilder()
        {
            var typeSignature = "MyDynamicType";
            var an = new AssemblyName(typeSignature);
            // Each call defines a separate dynamic assembly with access mode Run, so it can be
            // executed but not saved to disk.
            AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
            ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("MainModule");
            // Passing null as the parent type makes the generated class derive directly from
            // object.
            TypeBuilder tb = moduleBuilder.DefineType(typeSignature,
                    TypeAttributes.Public |
                    TypeAttributes.Class |
                    TypeAttributes.AutoClass |
                    TypeAttributes.AnsiClass |
                    TypeAttributes.BeforeFieldInit |
                    TypeAttributes.AutoLayout,
                    null);
            return tb;
        }

        private static void CreateProperty(TypeBuilder tb, string propertyName, Type propertyType)
        {
            // For a name such as Rent this defines private field _Rent and methods get_Rent and
            // set_Rent. The SpecialName flag and the get_/set_ naming let reflection and data
            // binding see them as a normal property's accessors.
            FieldBuilder fieldBuilder = tb.DefineField("_" + propertyName, propertyType, FieldAttributes.Private);

            PropertyBuilder propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            MethodBuilder getPropMthdBldr = tb.DefineMethod("get_" + propertyName, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, propertyType, Type.EmptyTypes);
            ILGenerator getIl = getPropMthdBldr.GetILGenerator();

            // Getter IL: push this, load the backing field from it and return the value.
            getIl.Emit(OpCodes.Ldarg_0);
            getIl.Emit(OpCodes.Ldfld, fieldBuilder);
            getIl.Emit(OpCodes.Ret);

            MethodBuilder setPropMthdBldr =
                tb.DefineMethod("set_" + propertyName,
                  MethodAttributes.Public |
                  MethodAttributes.SpecialName |
                  MethodAttributes.HideBySig,
                  null, new[] { propertyType });

            ILGenerator setIl = setPropMthdBldr.GetILGenerator();
            Label modifyProperty = setIl.DefineLabel();
            Label exitSet = setIl.DefineLabel();

            setIl.MarkLabel(modifyProperty);
            // Setter IL: push this, then the incoming value, and store the value into the backing
            // field.
            setIl.Emit(OpCodes.Ldarg_0);
            setIl.Emit(OpCodes.Ldarg_1);
            setIl.Emit(OpCodes.Stfld, fieldBuilder);

            setIl.Emit(OpCodes.Nop);
            setIl.MarkLabel(exitSet);
            setIl.Emit(OpCodes.Ret);

            propertyBuilder.SetGetMethod(getPropMthdBldr);
            propertyBuilder.SetSetMethod(setPropMthdBldr);
        }
    }
}
