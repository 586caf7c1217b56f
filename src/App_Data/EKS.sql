-- The ConnCms database: the tables and columns that About.aspx.cs queries, with a few rows.
CREATE TABLE klasser (KlasseID INT PRIMARY KEY, KlasseNavn NVARCHAR(20) NOT NULL);
CREATE TABLE poststeder (PostNr NVARCHAR(4) PRIMARY KEY, poststed NVARCHAR(40) NOT NULL);
CREATE TABLE elev (elevID INT PRIMARY KEY, fornavn NVARCHAR(40) NOT NULL, Etternavn NVARCHAR(40) NOT NULL, addrese NVARCHAR(60), PostNr NVARCHAR(4) REFERENCES poststeder (PostNr), klasseID INT REFERENCES klasser (KlasseID));
CREATE TABLE fag (fagkode NVARCHAR(10) PRIMARY KEY, FagNavn NVARCHAR(40) NOT NULL);
CREATE TABLE fagElev (elevID INT REFERENCES elev (elevID), Fagkode NVARCHAR(10) REFERENCES fag (fagkode), PRIMARY KEY (elevID, Fagkode));
CREATE TABLE lærere (lærerID INT PRIMARY KEY, Fornavn NVARCHAR(40) NOT NULL, Etternavn NVARCHAR(40) NOT NULL);
CREATE TABLE lærerfag (lærerID INT REFERENCES lærere (lærerID), Fagkode NVARCHAR(10) REFERENCES fag (fagkode), PRIMARY KEY (lærerID, Fagkode));

INSERT INTO klasser VALUES (1, '1A'), (2, '1B');
INSERT INTO poststeder VALUES ('0150', 'Oslo'), ('5003', 'Bergen');
INSERT INTO elev VALUES
    (1, 'Kari', 'Hansen', 'Storgata 1', '0150', 1),
    (2, 'Ola', 'Olsen', 'Kirkeveien 2', '0150', 1),
    (3, 'Per', 'Berg', 'Bryggen 3', '5003', 2),
    (4, 'Lise', 'Dahl', 'Torget 4', '5003', 2),
    (5, 'Nils', 'Lie', 'Parkveien 5', '0150', 1);
INSERT INTO fag VALUES ('MAT', 'Matematikk'), ('NOR', 'Norsk'), ('ENG', 'Engelsk');
INSERT INTO fagElev VALUES (1, 'MAT'), (1, 'NOR'), (2, 'MAT'), (3, 'ENG'), (4, 'NOR');
INSERT INTO lærere VALUES (1, 'Anne', 'Nilsen'), (2, 'Bjørn', 'Bakke');
INSERT INTO lærerfag VALUES (1, 'MAT'), (1, 'ENG'), (2, 'NOR');
