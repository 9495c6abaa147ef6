-- Schema of the tp_ecole database, with its user and a few schools, buildings, classes and services.
-- Load it as root: mariadb < src/TP_ecole/Data/tp_ecole.sql
DROP DATABASE IF EXISTS tp_ecole;
CREATE DATABASE tp_ecole CHARACTER SET utf8mb4;
DROP USER IF EXISTS 'tp_ecole'@'localhost';
CREATE USER 'tp_ecole'@'localhost' IDENTIFIED BY 'tp_ecole';
GRANT ALL PRIVILEGES ON tp_ecole.* TO 'tp_ecole'@'localhost';
USE tp_ecole;

CREATE TABLE school (
    id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    adress VARCHAR(255) NOT NULL,
    created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE batiment (
    id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    type VARCHAR(255) NOT NULL,
    schoolid INT NOT NULL
);

CREATE TABLE class (
    id INT AUTO_INCREMENT PRIMARY KEY,
    level VARCHAR(255) NOT NULL,
    batimentid INT NOT NULL
);

CREATE TABLE service (
    id INT AUTO_INCREMENT PRIMARY KEY,
    type VARCHAR(255) NOT NULL
);

CREATE TABLE pai (
    id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255),
    type VARCHAR(255)
);

CREATE TABLE parent (
    id INT AUTO_INCREMENT PRIMARY KEY,
    firstname VARCHAR(255),
    lastname VARCHAR(255),
    type VARCHAR(255),
    civilState VARCHAR(255),
    numberPhone VARCHAR(255)
);

CREATE TABLE student (
    id INT AUTO_INCREMENT PRIMARY KEY,
    firstname VARCHAR(255),
    lastname VARCHAR(255),
    classid INT,
    civilState VARCHAR(255)
);

CREATE TABLE parent_student (
    parent_id INT NOT NULL,
    student_id INT NOT NULL
);

CREATE TABLE pai_student (
    pai_id INT NOT NULL,
    student_id INT NOT NULL
);

CREATE TABLE services_students (
    serve_id INT NOT NULL,
    student_id INT NOT NULL
);

INSERT INTO school (name, adress) VALUES
    ('Ecole Jules Ferry', '12 rue de la Republique, Lyon'),
    ('Groupe scolaire Victor Hugo', '3 avenue Victor Hugo, Villeurbanne');

INSERT INTO batiment (name, type, schoolid) VALUES
    ('Batiment A', 'Maternelle', 1),
    ('Batiment B', 'Primaire', 1),
    ('Batiment Nord', 'Primaire', 2),
    ('Batiment Sud', 'College', 2);

INSERT INTO class (level, batimentid) VALUES
    ('Petite section', 1),
    ('Grande section', 1),
    ('CP', 2),
    ('CE1', 2),
    ('CE2', 3),
    ('CM1', 3),
    ('6eme', 4),
    ('5eme', 4);

INSERT INTO service (type) VALUES
    ('Cantine'),
    ('Garderie'),
    ('Transport scolaire');
