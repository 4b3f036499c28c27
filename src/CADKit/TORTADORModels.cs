/*
 * Plain data shapes for passing design information, with one set under eCADModel and one under
 * MCADModel; each outer class holds only nested public types. No type has a constructor or any
 * logic, and every member is an auto-property, so strings and lists read as null until a caller
 * sets them. Settings types pair field lists with rules. Message types group a command, key fields
 * and name/value data fields. Result types bundle component rows, field descriptors and an Error
 * string. Both outer classes declare their own ComponentField and DesignComponent; these are
 * distinct types with different members, so code outside must qualify them, for example
 * eCADModel.DesignComponent.
 */
using System;
using System.Collections.Generic;

namespace CADKit
{
    /// <summary>
    /// Has no members of its own and serves only as a container, so each nested type is reached as
    /// eCADModel followed by its name.
    /// </summary>
    public class eCADModel
    {
        /// <summary>
        /// Pairs field definitions with rules, and both lists start null, so readers must check
        /// them before iterating. Nothing here ties a rule's FieldName to an entry in the fields
        /// list; any matching is left to the code that reads it.
        /// </summary>
        public class eCADSettings
        {
            public List<eCADField> fields { get; set; } 
            public List<eCADRule> rules { get; set; }
        }
        
        /// <summary>
        /// Describes one field with three strings; FieldType is free text, and no set of allowed
        /// values is enforced here.
        /// </summary>
        public class eCADField
        {
            public string ValbenoField { get; set; }
            public string Alias { get; set; }
            public string FieldType { get; set; }
        }

        /// <summary>
        /// A single rule held as three strings; RuleType is not limited to any fixed set by this
        /// type, and a null or empty FieldValue is accepted as is.
        /// </summary>
        public class eCADRule
        {
            public string RuleType { get; set; }
            public string FieldName { get; set; }
            public string FieldValue { get; set; }
        }

        /// <summary>
        /// One add-or-update message: the command that carries it, the keys that pick the
        /// component, and the values to write. The data fields form a list, so a message may hold
        /// any number of name/value pairs, including repeated names, and nothing here decides which
        /// one wins.
        /// </summary>
        public class AddUpdateObject            // Message Fields
        {
            public CommandInfo Command { get; set; }               // Command
            public KeyFields keyfields { get; set; }           // Key Fields
            public List<DataField> datafields { get; set; }    // List of Valbeno Data Fields
        }

        /// <summary>
        /// Every command value, CmdID included, is a string, so any flag meaning must be parsed by
        /// the reader. Refdes here is separate from KeyFields.Refdes, and nothing keeps the two
        /// equal.
        /// </summary>
        public class CommandInfo        // Command Fields
        {
            public string UserID { get; set; }  // Login Useriid
            public string SessionID { get; set; }   // Session ID
            public string CmdID { get; set; }   // Disable or Enable Update Contraint Check
            public string CmdParam0 { get; set; }   // Reserved
            public string CmdParam1 { get; set; }   // Reserved 
            public string CmdParam2 { get; set; }   // Reserved
            public string CmdParam3 { get; set; }   // Reserved
            public string Refdes { get; set; }  // For eCAD messages
        }

        /// <summary>
        /// Name and Value are both strings, so numbers or flags travel as text and are not checked
        /// here.
        /// </summary>
        public class DataField              // Data Fields
        {
            public string Name { get; set; }    // Name of Valbeno field
            public string Value { get; set; }   // Field Value
        }

        /// <summary>
        /// Identifies a component through several independent keys. None is marked required, so a
        /// message may carry any subset of them.
        /// </summary>
        public class KeyFields // Key Fields
        {
            public string UID { get; set; }     // Component UID
            public string Symbol { get; set; }  // eCAD Symbol
            public string PartType { get; set; }    // Part type
            public string Decal { get; set; }   // eCAD Decal
            public string Refdes { get; set; }  // eCAD RefDes
            public string PartNumber { get; set; }  // Part Number
        }

        /// <summary>
        /// Wraps the field list in an object with one list property, which stays null until it is
        /// assigned.
        /// </summary>
        public class ComponentFields
        {
            public List<ComponentField> list { get; set; }
        }

        /// <summary>
        /// Index is a string rather than a number, so any use as a position needs parsing and a
        /// guard against null or non-numeric text.
        /// </summary>
        public class ComponentField
        {
            public string Index { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// A design result: component rows, field descriptors and an Error string in one object, so
        /// a failed result can keep the same shape as a successful one.
        /// </summary>
        public class DesignData
        {
            public List<DesignComponent> comps { get; set; }
            public List<ComponentField> fields { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// One row of an electrical design; Qty and Level are strings, so summing quantities or
        /// comparing levels needs parsing first.
        /// </summary>
        public class DesignComponent
        {
            public string UID { get; set; }
            public string Level { get; set; }
            public string Qty { get; set; }
            public string Special { get; set; }
            public string Name { get; set; }
            public string Model { get; set; }
            public string Refdes { get; set; }
            public string PartNumber { get; set; }
            public string Revision { get; set; }
            public string Description { get; set; }
            public string Decal { get; set; }

            /// <summary>
            /// Custom values occupy one hundred fixed numbered slots, CustomValue0 through
            /// CustomValue99. There is no indexer, so choosing a slot by number needs code outside
            /// this type, and a number above 99 has no slot.
            /// </summary>
            public string CustomValue0 { get; set; }
            public string CustomValue1 { get; set; }
            public string CustomValue2 { get; set; }
            public string CustomValue3 { get; set; }
            public string CustomValue4 { get; set; }
            public string CustomValue5 { get; set; }
            public string CustomValue6 { get; set; }
            public string CustomValue7 { get; set; }
            public string CustomValue8 { get; set; }
            public string CustomValue9 { get; set; }
            public string CustomValue10 { get; set; }
            public string CustomValue11 { get; set; }
            public string CustomValue12 { get; set; }
            public string CustomValue13 { get; set; }
            public string CustomValue14 { get; set; }
            public string CustomValue15 { get; set; }
            public string CustomValue16 { get; set; }
            public string CustomValue17 { get; set; }
            public string CustomValue18 { get; set; }
            public string CustomValue19 { get; set; }
            public string CustomValue20 { get; set; }
            public string CustomValue21 { get; set; }
            public string CustomValue22 { get; set; }
            public string CustomValue23 { get; set; }
            public string CustomValue24 { get; set; }
            public string CustomValue25 { get; set; }
            public string CustomValue26 { get; set; }
            public string CustomValue27 { get; set; }
            public string CustomValue28 { get; set; }
            public string CustomValue29 { get; set; }
            public string CustomValue30 { get; set; }
            public string CustomValue31 { get; set; }
            public string CustomValue32 { get; set; }
            public string CustomValue33 { get; set; }
            public string CustomValue34 { get; set; }
            public string CustomValue35 { get; set; }
            public string CustomValue36 { get; set; }
            public string CustomValue37 { get; set; }
            public string CustomValue38 { get; set; }
            public string CustomValue39 { get; set; }
            public string CustomValue40 { get; set; }
            public string CustomValue41 { get; set; }
            public string CustomValue42 { get; set; }
            public string CustomValue43 { get; set; }
            public string CustomValue44 { get; set; }
            public string CustomValue45 { get; set; }
            public string CustomValue46 { get; set; }
            public string CustomValue47 { get; set; }
            public string CustomValue48 { get; set; }
            public string CustomValue49 { get; set; }
            public string CustomValue50 { get; set; }
            public string CustomValue51 { get; set; }
            public string CustomValue52 { get; set; }
            public string CustomValue53 { get; set; }
            public string CustomValue54 { get; set; }
            public string CustomValue55 { get; set; }
            public string CustomValue56 { get; set; }
            public string CustomValue57 { get; set; }
            public string CustomValue58 { get; set; }
            public string CustomValue59 { get; set; }
            public string CustomValue60 { get; set; }
            public string CustomValue61 { get; set; }
            public string CustomValue62 { get; set; }
            public string CustomValue63 { get; set; }
            public string CustomValue64 { get; set; }
            public string CustomValue65 { get; set; }
            public string CustomValue66 { get; set; }
            public string CustomValue67 { get; set; }
            public string CustomValue68 { get; set; }
            public string CustomValue69 { get; set; }
            public string CustomValue70 { get; set; }
            public string CustomValue71 { get; set; }
            public string CustomValue72 { get; set; }
            public string CustomValue73 { get; set; }
            public string CustomValue74 { get; set; }
            public string CustomValue75 { get; set; }
            public string CustomValue76 { get; set; }
            public string CustomValue77 { get; set; }
            public string CustomValue78 { get; set; }
            public string CustomValue79 { get; set; }
            public string CustomValue80 { get; set; }
            public string CustomValue81 { get; set; }
            public string CustomValue82 { get; set; }
            public string CustomValue83 { get; set; }
            public string CustomValue84 { get; set; }
            public string CustomValue85 { get; set; }
            public string CustomValue86 { get; set; }
            public string CustomValue87 { get; set; }
            public string CustomValue88 { get; set; }
            public string CustomValue89 { get; set; }
            public string CustomValue90 { get; set; }
            public string CustomValue91 { get; set; }
            public string CustomValue92 { get; set; }
            public string CustomValue93 { get; set; }
            public string CustomValue94 { get; set; }
            public string CustomValue95 { get; set; }
            public string CustomValue96 { get; set; }
            public string CustomValue97 { get; set; }
            public string CustomValue98 { get; set; }
            public string CustomValue99 { get; set; }
        }
    }
    /// <summary>
    /// Counterpart of eCADModel, again made only of nested types; within this class the short names
    /// DesignComponent and ComponentField resolve to the MCADModel versions, not the eCADModel
    /// ones.
    /// </summary>
    public class MCADModel
    {
        /// <summary>
        /// Extends the settings shape with general options and file extensions, and all four lists
        /// start null. Extensions are plain strings, so this type does not fix whether they carry a
        /// leading dot.
        /// </summary>
        public class MCADSettings
        {
            public List<MCADOption> options { get; set; }   // General Options
            public List<MCADCustomField> fields { get; set; } // Custom Fields
            public List<MCADRule> rules { get; set; }   // Filtering Rules - NONE, EQUALS, CONTAINS
            public List<string> extensions { get; set; }    // File Extensions
        }

        /// <summary>
        /// Maps a property name on the mechanical side to a Valbeno field, with an alias; repeated
        /// names on either side are not prevented.
        /// </summary>
        public class MCADCustomField
        {
            public string OptName { get; set; }       // Mechanical property name
            public string FieldName { get; set; }       // Valbeno field name
            public string Alias { get; set; }       // Alias
        }

        /// <summary>
        /// A name/value option whose value is always a string, so booleans or numbers stored here
        /// must be parsed by whoever reads them.
        /// </summary>
        public class MCADOption
        {
            public string Name { get; set; }          // Settings option name
            public string Value { get; set; }       // Value
        }

        /// <summary>
        /// The rule types named in the comments are not enforced, so any string is accepted as a
        /// RuleType.
        /// </summary>
        public class MCADRule
        {
            public string RuleType { get; set; }    // EXCLUDE, EQUALS, CONTAINS
            public string FieldName { get; set; }   // Valbeno field name
            public string FieldValue { get; set; }  // Valbeno field value filter
        }

        /// <summary>
        /// Result of reading one assembly: the source file, the active configuration and the list
        /// of configurations, component rows, field descriptors, file entries and an Error string.
        /// ActiveCfg is not checked against configs, so it may name a value that is not in the
        /// list.
        /// </summary>
        public class AssemblyData
        {
            public string File { get; set; }
            public string ActiveCfg { get; set; }
            public string ParentPartNumber { get; set; }
            public List<string> configs { get; set; }
            public List<DesignComponent> comps { get; set; }
            public List<ComponentField> fields { get; set; }
            /// <summary>
            /// Uses the same DocumentUploadFile type as DocumentUploadData.files, so entries can
            /// move between the two lists without conversion.
            /// </summary>
            public List<DocumentUploadFile> files { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Has the same members as eCADModel.ComponentField but is a separate type, so values
        /// cannot be assigned across; each property must be copied.
        /// </summary>
        public class ComponentField
        {
            public string Index { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// One row of a mechanical assembly. Every member is a string, including Level, Qty and
        /// Find, so ordering or totalling them needs parsing first.
        /// </summary>
        public class DesignComponent
        {
            public string UID { get; set; }
            public string Level { get; set; }
            public string Parent { get; set; }
            public string ParURL { get; set; }
            public string Spec { get; set; }
            public string Name { get; set; }
            public string Mod { get; set; }
            public string URL { get; set; }
            public string PartNumber { get; set; }
            public string Qty { get; set; }
            public string Find { get; set; }
            public string Revision { get; set; }
            public string Desc { get; set; }
            /// <summary>
            /// Custom values here take forty numbered slots, CustomValue0 through CustomValue39,
            /// against one hundred on the electrical side, so a slot number that is valid there may
            /// have no property here.
            /// </summary>
            public string CustomValue0 { get; set; }
            public string CustomValue1 { get; set; }
            public string CustomValue2 { get; set; }
            public string CustomValue3 { get; set; }
            public string CustomValue4 { get; set; }
            public string CustomValue5 { get; set; }
            public string CustomValue6 { get; set; }
            public string CustomValue7 { get; set; }
            public string CustomValue8 { get; set; }
            public string CustomValue9 { get; set; }
            public string CustomValue10 { get; set; }
            public string CustomValue11 { get; set; }
            public string CustomValue12 { get; set; }
            public string CustomValue13 { get; set; }
            public string CustomValue14 { get; set; }
            public string CustomValue15 { get; set; }
            public string CustomValue16 { get; set; }
            public string CustomValue17 { get; set; }
            public string CustomValue18 { get; set; }
            public string CustomValue19 { get; set; }
            public string CustomValue20 { get; set; }
            public string CustomValue21 { get; set; }
            public string CustomValue22 { get; set; }
            public string CustomValue23 { get; set; }
            public string CustomValue24 { get; set; }
            public string CustomValue25 { get; set; }
            public string CustomValue26 { get; set; }
            public string CustomValue27 { get; set; }
            public string CustomValue28 { get; set; }
            public string CustomValue29 { get; set; }
            public string CustomValue30 { get; set; }
            public string CustomValue31 { get; set; }
            public string CustomValue32 { get; set; }
            public string CustomValue33 { get; set; }
            public string CustomValue34 { get; set; }
            public string CustomValue35 { get; set; }
            public string CustomValue36 { get; set; }
            public string CustomValue37 { get; set; }
            public string CustomValue38 { get; set; }
            public string CustomValue39 { get; set; }

        }

        /// <summary>
        /// Bundles session data, upload target settings and the list of files. UploadFolder and
        /// MatchField are strings, and the values their comments name are not enforced, so a
        /// misspelled value passes through unchanged.
        /// </summary>
        public class DocumentUploadData
        {
            public string UserID { get; set; }
            public string SessionID { get; set; }
            public string AppMode { get; set; }
            public string UploadFolder { get; set; } // FTP or LOCAL
            public string LocalFolder { get; set; }
            public string FTPFolder { get; set; }
            public string FTPUser { get; set; }
            public string FtpPassword { get; set; }
            public string MatchField { get; set; }  // PN or Name
            public List<DocumentUploadFile> files { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Describes one document. FileName, OrigFile, FTPFile and LocFile are independent strings
        /// that nothing keeps consistent. Ready and Error are text as well, so readiness is tested
        /// by comparing strings, not by reading a boolean.
        /// </summary>
        public class DocumentUploadFile
        {
            public string Level { get; set; }
            public string PartNumber { get; set; }
            public string URL { get; set; }
            public string Revision { get; set; }
            public string Desc { get; set; }
            public string Title { get; set; }
            public string Type { get; set; }
            public string Vault { get; set; }
            public string Version { get; set; }
            public string DocType { get; set; }
            public string ItemID { get; set; }
            public string Name { get; set; }
            public string Mod { get; set; }
            public string FileName { get; set; }
            public string OrigFile { get; set; }
            public string FTPFile { get; set; }
            public string LocFile { get; set; }
            public string Ready { get; set; }
            public string Error { get; set; }

        }

    }

    }
